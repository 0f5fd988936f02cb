namespace PelreTec.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class AddJalrotorOptionDoubleExtAndUpdateApplicationUiScale : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddJalrotorOptionDoubleExtAndUpdateApplicationUiScale));
        
        string IMigrationMetadata.Id {
            get { return "201703291245387_AddJalrotorOptionDoubleExtAndUpdateApplicationUiScale"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
