/*
 * Creates the SavedEvents table, with a Guid primary key and an index on IdAsString, when the
 * migration is applied, and removes both when it is rolled back.
 */
using System;
using System.Data.Entity.Migrations;
 
namespace PelreTec.Migrations
{
    internal partial class AddedTableSavedEvents : DbMigration
    {
        public override void Up()
        {
            // TheString, IdAsString and TimeStamp accept null; every other column is required.
            CreateTable(
                "dbo.SavedEvents",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        TheInt = c.Int(nullable: false),
                        EventGuid = c.Guid(nullable: false),
                        TheString = c.String(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        TheOtherInt = c.Int(nullable: false),
                        Transmitted = c.Boolean(nullable: false),
                        TimeStamp = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.IdAsString);
            
        }
        
        public override void Down()
        {
            // The index is dropped before its table, which reverses the order in which Up created
            // them.
            DropIndex("dbo.SavedEvents", new[] { "IdAsString" });
            DropTable("dbo.SavedEvents");
        }
    }
}
