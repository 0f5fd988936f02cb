/*
 * Removes the 4000-character length limit on ContainerItems.ListItemsSerialized, and Down puts the
 * limit back.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class ListItemsSerializedMaxLen : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ContainerItems", "ListItemsSerialized", c => c.String());
        }
        
        public override void Down()
        {
            // Values longer than 4000 characters would not fit the restored limit.
            AlterColumn("dbo.ContainerItems", "ListItemsSerialized", c => c.String(maxLength: 4000));
        }
    }
}
