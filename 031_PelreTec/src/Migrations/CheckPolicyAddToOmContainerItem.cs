/*
 * Adds a required CheckPolicy flag to ContainerItems; existing rows get true through the column
 * default, and Down drops the column.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal sealed partial class CheckPolicyAddToOmContainerItem : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ContainerItems", "CheckPolicy", c => c.Boolean(nullable: false, defaultValue: true));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ContainerItems", "CheckPolicy");
        }
    }
}
