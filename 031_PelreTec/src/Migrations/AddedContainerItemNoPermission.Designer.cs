namespace PelreTec.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class AddedContainerItemNoPermission : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedContainerItemNoPermission));
        
        string IMigrationMetadata.Id
        {
            get { return "201608220454344_AddedContainerItemNoPermission"; }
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
