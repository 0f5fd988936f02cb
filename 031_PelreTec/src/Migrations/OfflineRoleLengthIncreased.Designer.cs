namespace PelreTec.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    internal sealed partial class OfflineRoleLengthIncreased : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(OfflineRoleLengthIncreased));
        
        string IMigrationMetadata.Id
        {
            get { return "201903191357292_OfflineRoleLengthIncreased"; }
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
