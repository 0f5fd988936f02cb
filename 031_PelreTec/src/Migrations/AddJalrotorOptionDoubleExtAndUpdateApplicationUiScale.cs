/*
 * Adds nullable ValueDoubleMin and ValueDoubleMax columns to Options and sets the
 * ApplicationUiScale row to type 11 with a 0.5 to 3.0 range; Down restores type 8 and drops both
 * columns.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class AddJalrotorOptionDoubleExtAndUpdateApplicationUiScale : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Options", "ValueDoubleMax", c => c.Double());
            AddColumn("dbo.Options", "ValueDoubleMin", c => c.Double());
            // Must come after both AddColumn calls, because it writes into the new columns.
            Sql("UPDATE Options SET Type = 11, ValueDoubleMin = 0.5, ValueDoubleMax = 3.0 WHERE Name = 'ApplicationUiScale'");
        }
        
        public override void Down()
        {
            Sql("UPDATE Options SET Type = 8 WHERE Name = 'ApplicationUiScale'");
            DropColumn("dbo.Options", "ValueDoubleMin");
            DropColumn("dbo.Options", "ValueDoubleMax");
        }
    }
}
