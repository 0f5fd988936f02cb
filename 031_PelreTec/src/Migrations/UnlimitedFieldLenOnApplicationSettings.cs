/*
 * Removes the 4000-character length limit on Applications.ApplicationSettings, and Down restores
 * that limit.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class UnlimitedFieldLenOnApplicationSettings : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Applications", "ApplicationSettings", c => c.String());
        }
        
        public override void Down()
        {
            // Settings longer than 4000 characters would not fit the restored limit.
            AlterColumn("dbo.Applications", "ApplicationSettings", c => c.String(maxLength: 4000));
        }
    }
}
