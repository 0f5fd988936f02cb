namespace PelreTec.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    internal sealed partial class RoleNameLengthIncreasedTo256Chars : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RoleNameLengthIncreasedTo256Chars));
        
        string IMigrationMetadata.Id
        {
            get { return "201905091208454_RoleNameLengthIncreasedTo256Chars"; }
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
