/*
 * Makes OrganisationUnitUsers.LastLogin a nullable DateTime on Up and turns it back into a
 * non-nullable one on Down.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class ChangedOmOrganisationUnitUserLastLogin : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.OrganisationUnitUsers", "LastLogin", c => c.DateTime());
        }

        public override void Down()
        {
            // On SQL Server this fails if any row still holds NULL in LastLogin.
            AlterColumn("dbo.OrganisationUnitUsers", "LastLogin", c => c.DateTime(false));
        }
    }
}
