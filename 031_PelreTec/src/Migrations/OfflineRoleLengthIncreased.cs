/*
 * Widens Roles.RoleName from 50 to 255 characters, and Down narrows it back. Both directions drop
 * the RoleName index first, because an indexed column cannot be altered in place, and rebuild it
 * afterwards.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class OfflineRoleLengthIncreased : DbMigration
    {
        public override void Up()
        {
            DropIndex("dbo.Roles", new[] { "RoleName" });
            AlterColumn("dbo.Roles", "RoleName", c => c.String(maxLength: 255));
            CreateIndex("dbo.Roles", "RoleName");
        }
        
        public override void Down()
        {
            DropIndex("dbo.Roles", new[] { "RoleName" });
            // Narrowing back to 50 can fail if any stored role name is longer than 50 characters.
            AlterColumn("dbo.Roles", "RoleName", c => c.String(maxLength: 50));
            CreateIndex("dbo.Roles", "RoleName");
        }
    }
}
