/*
 * Raises the Roles.RoleName limit from 255 to 256 characters, continuing the earlier widening from
 * 50. Each direction drops the RoleName index, changes the column, then rebuilds the index.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class RoleNameLengthIncreasedTo256Chars : DbMigration
    {
        public override void Up()
        {
            DropIndex("dbo.Roles", new[] { "RoleName" });
            AlterColumn("dbo.Roles", "RoleName", c => c.String(maxLength: 256));
            CreateIndex("dbo.Roles", "RoleName");
        }
        
        public override void Down()
        {
            DropIndex("dbo.Roles", new[] { "RoleName" });
            // Shrinking back to 255 fails if any stored name already uses all 256 characters.
            AlterColumn("dbo.Roles", "RoleName", c => c.String(maxLength: 255));
            CreateIndex("dbo.Roles", "RoleName");
        }
    }
}
