/*
 * Adds two required integer columns, ValueIntMax and ValueIntMin, to the Options table, and Down
 * drops them again in reverse order to restore the earlier schema.
 */
namespace PelreTec.Migrations
{
    using System.Data.Entity.Migrations;
    
    internal sealed partial class AddedOptionIntegerExt : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Options", "ValueIntMax", c => c.Int(nullable: false));
            AddColumn("dbo.Options", "ValueIntMin", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Options", "ValueIntMin");
            DropColumn("dbo.Options", "ValueIntMax");
        }
    }
}
