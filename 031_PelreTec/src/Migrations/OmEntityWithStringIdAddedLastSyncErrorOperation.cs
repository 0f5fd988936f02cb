/*
 * Adds a non-nullable integer LastSyncErrorOperation column to fifteen dbo tables, and Down drops
 * it again. Up and Down name the same fifteen tables, with Down in exact reverse order, so a
 * rollback undoes the last addition first.
 */
namespace PelreTec.Migrations
{
    using System.Data.Entity.Migrations;
    
    internal partial class OmEntityWithStringIdAddedLastSyncErrorOperation : DbMigration
    {
        /// <summary>
        /// Runs when the database migrates forward past this migration; each call below becomes one
        /// column-add statement on the named table.
        /// </summary>
        public override void Up()
        {
            // No default value is given here, but existing rows still need one because the column
            // is non-nullable. That value is left to the migration SQL generator, so a table that
            // already has rows depends on it supplying one.
            AddColumn("dbo.OrganisationUnitUsers", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.Tags", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.Applications", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.Containers", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.ContainerItems", "LastSyncErrorOperation", c => c.Int(nullable: false));
            // Roles is also the table whose RoleName length the other migrations change, but
            // adding this column leaves the RoleName index untouched.
            AddColumn("dbo.Roles", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.OrganisationUnitGroups", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.DataBindings", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.DataRights", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.DataTags", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.DocumentDatas", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.Policies", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.DbInfos", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.Options", "LastSyncErrorOperation", c => c.Int(nullable: false));
            AddColumn("dbo.SavedEvents", "LastSyncErrorOperation", c => c.Int(nullable: false));
        }
        
        /// <summary>
        /// Rollback removes the column from the same fifteen tables, and any sync error values
        /// stored in it are lost.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.SavedEvents", "LastSyncErrorOperation");
            DropColumn("dbo.Options", "LastSyncErrorOperation");
            DropColumn("dbo.DbInfos", "LastSyncErrorOperation");
            DropColumn("dbo.Policies", "LastSyncErrorOperation");
            DropColumn("dbo.DocumentDatas", "LastSyncErrorOperation");
            DropColumn("dbo.DataTags", "LastSyncErrorOperation");
            DropColumn("dbo.DataRights", "LastSyncErrorOperation");
            DropColumn("dbo.DataBindings", "LastSyncErrorOperation");
            DropColumn("dbo.OrganisationUnitGroups", "LastSyncErrorOperation");
            DropColumn("dbo.Roles", "LastSyncErrorOperation");
            DropColumn("dbo.ContainerItems", "LastSyncErrorOperation");
            DropColumn("dbo.Containers", "LastSyncErrorOperation");
            DropColumn("dbo.Applications", "LastSyncErrorOperation");
            DropColumn("dbo.Tags", "LastSyncErrorOperation");
            // OrganisationUnitUsers gained the column first in Up, so it loses it last here.
            DropColumn("dbo.OrganisationUnitUsers", "LastSyncErrorOperation");
        }
    }
}
