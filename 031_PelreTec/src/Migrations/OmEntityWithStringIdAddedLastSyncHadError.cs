/*
 * Adds a non-nullable boolean LastSyncHadError column to fifteen tables on Up and removes it from
 * the same fifteen tables on Down, so each of these tables carries a per-row flag. Down walks the
 * tables in exactly the reverse of Up's order. Each call touches one table and none depends on
 * another, so when editing, what matters is keeping the two lists matched table for table.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class OmEntityWithStringIdAddedLastSyncHadError : DbMigration
    {
        public override void Up()
        {
            // Because nullable is false and no default is given, EF6's SQL Server generator adds a
            // default of false, so existing rows read false after Up.
            AddColumn("dbo.OrganisationUnitUsers", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.Tags", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.Applications", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.Containers", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.ContainerItems", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.Roles", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.OrganisationUnitGroups", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.DataBindings", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.DataRights", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.DataTags", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.DocumentDatas", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.Policies", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.DbInfos", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.Options", "LastSyncHadError", c => c.Boolean(nullable: false));
            AddColumn("dbo.SavedEvents", "LastSyncHadError", c => c.Boolean(nullable: false));
        }
        
        /// <summary>
        /// Any table added to Up needs a matching DropColumn here, or Down leaves that column
        /// behind.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.SavedEvents", "LastSyncHadError");
            DropColumn("dbo.Options", "LastSyncHadError");
            DropColumn("dbo.DbInfos", "LastSyncHadError");
            DropColumn("dbo.Policies", "LastSyncHadError");
            DropColumn("dbo.DocumentDatas", "LastSyncHadError");
            DropColumn("dbo.DataTags", "LastSyncHadError");
            DropColumn("dbo.DataRights", "LastSyncHadError");
            DropColumn("dbo.DataBindings", "LastSyncHadError");
            DropColumn("dbo.OrganisationUnitGroups", "LastSyncHadError");
            DropColumn("dbo.Roles", "LastSyncHadError");
            DropColumn("dbo.ContainerItems", "LastSyncHadError");
            DropColumn("dbo.Containers", "LastSyncHadError");
            DropColumn("dbo.Applications", "LastSyncHadError");
            DropColumn("dbo.Tags", "LastSyncHadError");
            // Dropping discards every stored flag; running Up again recreates the column with all
            // rows false.
            DropColumn("dbo.OrganisationUnitUsers", "LastSyncHadError");
        }
    }
}
