namespace PelreTec.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class UnlimitedFieldLenOnApplicationSettings : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(UnlimitedFieldLenOnApplicationSettings));
        
        string IMigrationMetadata.Id
        {
            get { return "201606291317012_UnlimitedFieldLenOnApplicationSettings"; }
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
