/*
 * Resizes string columns across several tables. Up makes some columns unlimited, sets names and
 * mail to 255 and the policy name to 100, and indexes the policy name. Down restores the earlier
 * sizes. Each side drops the indexes on affected columns first and recreates them afterwards,
 * because SQL Server will not alter a column that an index depends on.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal sealed partial class AdjustedFieldLengths : DbMigration
    {
        public override void Up()
        {
            // These indexes cover columns altered below, so they must be dropped before
            // AlterColumn runs.
            DropIndex("dbo.OrganisationUnitGroups", new[] { "GroupName" });
            DropIndex("dbo.Tags", new[] { "Name" });
            DropIndex("dbo.ContainerItems", new[] { "Name" });
            AlterColumn("dbo.OrganisationUnitUsers", "Mail", c => c.String(maxLength: 255));
            AlterColumn("dbo.Tags", "Name", c => c.String(maxLength: 255));
            // String() with no maxLength maps to nvarchar(max), which SQL Server cannot use as an
            // index key, so none of these four columns is indexed.
            AlterColumn("dbo.Applications", "Description", c => c.String());
            AlterColumn("dbo.Containers", "ContainerInfoConfig", c => c.String());
            AlterColumn("dbo.Containers", "DocumentMeta", c => c.String());
            AlterColumn("dbo.ContainerItems", "Name", c => c.String(maxLength: 255));
            AlterColumn("dbo.OrganisationUnitGroups", "GroupName", c => c.String(maxLength: 255));
            // At 100 characters the key takes 200 bytes, within the 900-byte index key limit; the
            // earlier 4000 characters (8000 bytes) could not be indexed.
            AlterColumn("dbo.Policies", "Name", c => c.String(maxLength: 100));
            AlterColumn("dbo.Options", "ValueItems", c => c.String());
            CreateIndex("dbo.Policies", "Name");
            CreateIndex("dbo.OrganisationUnitGroups", "GroupName");
            CreateIndex("dbo.Tags", "Name");
            CreateIndex("dbo.ContainerItems", "Name");
        }
        
        public override void Down()
        {
            DropIndex("dbo.ContainerItems", new[] { "Name" });
            DropIndex("dbo.Tags", new[] { "Name" });
            DropIndex("dbo.OrganisationUnitGroups", new[] { "GroupName" });
            // Policies.Name had no index before Up, so Down drops it and recreates only the other
            // three.
            DropIndex("dbo.Policies", new[] { "Name" });
            AlterColumn("dbo.Options", "ValueItems", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Policies", "Name", c => c.String(maxLength: 4000));
            AlterColumn("dbo.OrganisationUnitGroups", "GroupName", c => c.String(maxLength: 50));
            AlterColumn("dbo.ContainerItems", "Name", c => c.String(maxLength: 50));
            AlterColumn("dbo.Containers", "DocumentMeta", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Containers", "ContainerInfoConfig", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Applications", "Description", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Tags", "Name", c => c.String(maxLength: 50));
            AlterColumn("dbo.OrganisationUnitUsers", "Mail", c => c.String(maxLength: 50));
            CreateIndex("dbo.ContainerItems", "Name");
            CreateIndex("dbo.Tags", "Name");
            CreateIndex("dbo.OrganisationUnitGroups", "GroupName");
        }
    }
}
