/*
 * Extends Policies with an optional Description of up to 4000 characters and two required integer
 * columns, and Down removes all three in reverse order.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class ChangedPolicy : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Policies", "Description", c => c.String(maxLength: 4000));
            // RequiredCategories and MinimumPasswordQuality are non-nullable ints, so each policy
            // row holds a number for both.
            AddColumn("dbo.Policies", "RequiredCategories", c => c.Int(nullable: false));
            AddColumn("dbo.Policies", "MinimumPasswordQuality", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Policies", "MinimumPasswordQuality");
            DropColumn("dbo.Policies", "RequiredCategories");
            DropColumn("dbo.Policies", "Description");
        }
    }
}
