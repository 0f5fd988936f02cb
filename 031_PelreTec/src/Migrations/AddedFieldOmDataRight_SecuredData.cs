/*
 * Adds a required boolean SecuredData column to DataRights, and Down removes it to restore the
 * earlier schema.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class AddedFieldOmDataRight_SecuredData : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.DataRights", "SecuredData", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Any values stored in the column are lost.
            DropColumn("dbo.DataRights", "SecuredData");
        }
    }
}
