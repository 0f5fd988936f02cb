/*
 * Creates the DbInfos table keyed by a Guid, with secondary indexes on InfoType and IdAsString,
 * and Down removes the indexes first and then the table.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal partial class AddedTableDbInfo : DbMigration
    {
        public override void Up()
        {
            // Only TimestampUtcVal and IdAsString accept null, and IdAsString is capped at 128
            // characters, which keeps it short enough to serve as an index key.
            CreateTable(
                "dbo.DbInfos",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        InfoType = c.Int(nullable: false),
                        TimestampUtc = c.DateTime(nullable: false),
                        IdAsString = c.String(maxLength: 128),
                        RootOu = c.Boolean(nullable: false),
                        IntegerVal = c.Int(nullable: false),
                        TimestampUtcVal = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.InfoType)
                .Index(t => t.IdAsString);
            
        }
        
        public override void Down()
        {
            // Indexes are dropped before the table they belong to.
            DropIndex("dbo.DbInfos", new[] { "IdAsString" });
            DropIndex("dbo.DbInfos", new[] { "InfoType" });
            DropTable("dbo.DbInfos");
        }
    }
}
