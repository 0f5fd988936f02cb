/*
 * Adds three required columns to OrganisationUnitUsers, one boolean flag and two timestamps, and
 * Down drops the same three in the reverse of their creation order.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class AddedOuLastLogin : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.OrganisationUnitUsers", "HasToChangePasswordOnNextLogin", c => c.Boolean(nullable: false));
            // Both DateTime columns are non-nullable, so every row must carry a timestamp rather
            // than null.
            AddColumn("dbo.OrganisationUnitUsers", "LastLogin", c => c.DateTime(nullable: false));
            AddColumn("dbo.OrganisationUnitUsers", "LastPasswordChange", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.OrganisationUnitUsers", "LastPasswordChange");
            DropColumn("dbo.OrganisationUnitUsers", "LastLogin");
            DropColumn("dbo.OrganisationUnitUsers", "HasToChangePasswordOnNextLogin");
        }
    }
}
