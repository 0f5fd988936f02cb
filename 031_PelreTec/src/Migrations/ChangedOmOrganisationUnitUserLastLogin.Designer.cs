namespace PelreTec.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class ChangedOmOrganisationUnitUserLastLogin : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ChangedOmOrganisationUnitUserLastLogin));
        
        string IMigrationMetadata.Id {
            get { return "201709200921150_ChangedOmOrganisationUnitUserLastLogin"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
