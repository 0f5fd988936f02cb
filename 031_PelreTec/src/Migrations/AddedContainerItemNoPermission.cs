/*
 * Adds a required boolean NoPermission column to the ContainerItems table on upgrade, and Down
 * drops it again.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class AddedContainerItemNoPermission : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ContainerItems", "NoPermission", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Reverses Up, and any values stored in the column are lost.
            DropColumn("dbo.ContainerItems", "NoPermission");
        }
    }
}
