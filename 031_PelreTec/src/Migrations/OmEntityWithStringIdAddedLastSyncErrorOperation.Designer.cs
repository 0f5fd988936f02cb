namespace PelreTec.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class OmEntityWithStringIdAddedLastSyncErrorOperation : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(OmEntityWithStringIdAddedLastSyncErrorOperation));
        
        string IMigrationMetadata.Id
        {
            get { return "201710121315450_OmEntityWithStringIdAddedLastSyncErrorOperation"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
