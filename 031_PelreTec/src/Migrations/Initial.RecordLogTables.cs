/*
 * Defines the initial Entity Framework 6 schema migration, where Up creates four tables and Down
 * removes them again. Each table gets a non-nullable Guid primary key named ID and declares no
 * foreign keys or indexes, so the tables do not depend on one another. Down drops the tables in
 * the reverse of the order Up creates them, so rolling back leaves none of these tables behind.
 */
namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal sealed partial class Initial : DbMigration
    {
        /// <summary>
        /// Each CreateTable lambda builds an anonymous type whose property names become column
        /// names. Columns built without nullable: false default to nullable, so only the explicitly
        /// marked columns reject nulls. The ID columns are not identity columns, so any code
        /// inserting rows must supply the Guid itself.
        /// </summary>
        public override void Up()
        {
            // The first thirteen columns repeat the layout of dbo.RecordLogs, but LogStateInfo is
            // capped at 50 and TraceLevel at 450 characters here, against 255 and 4000 there, so
            // longer values fit only in RecordLogs. Source has no maxLength and so maps to
            // nvarchar(max) on SQL Server. Progress uses precision 18, scale 2: a value such as
            // 37.456 is stored as 37.46, and at most 16 digits fit before the decimal point.
            CreateTable(
                "dbo.ActiveRecordLogs",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        WhenOccurred = c.DateTime(nullable: false),
                        WhenStarted = c.DateTime(),
                        ProcessID = c.Guid(),
                        EntryData = c.Binary(maxLength: 4000),
                        EntryDataTypeName = c.String(maxLength: 128),
                        myBit = c.Int(nullable: false),
                        LogEnded = c.Boolean(nullable: false),
                        WhenEnded = c.DateTime(),
                        LogStateInfo = c.String(maxLength: 50),
                        ErrorString = c.String(maxLength: 4000),
                        NrErrors = c.Int(nullable: false),
                        TraceLevel = c.String(maxLength: 450),
                        Source = c.String(),
                        WhenTransferred = c.DateTime(),
                        IsTransferred = c.Boolean(),
                        TransferState = c.Int(),
                        Progress = c.Decimal(precision: 18, scale: 2),
                        Canceled = c.Boolean(nullable: false),
                        NrEntries = c.Int(nullable: false),
                        NrProcessed = c.Int(nullable: false),
                        NrWarnings = c.Int(nullable: false),
                        UserName = c.String(maxLength: 4000),
                        ClientName = c.String(maxLength: 4000),
                        EventLogEntryType = c.Int(nullable: false),
                        WriteEvenLogEntry = c.Boolean(nullable: false),
                        WriteTraceEntry = c.Boolean(nullable: false),
                        ParentID = c.Guid(),
                        SessionID = c.Guid(nullable: false),
                        UserID = c.Guid(),
                        MessageID = c.Int(nullable: false),
                        LanguageID = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.ID);
            
            // UserName is the only required text column here, limited to 255 characters. No unique
            // constraint is set on it, so duplicate user names are accepted.
            CreateTable(
                "dbo.ActiveUsersManagements",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        UserName = c.String(nullable: false, maxLength: 255),
                        LogMode = c.String(maxLength: 4000),
                        ChangesPending = c.Boolean(nullable: false),
                        ChangesTransferProcessID = c.Guid(),
                        LastActiveDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // BusinessObject is the only binary column with no length limit, unlike EntryData in
            // the log tables, which is limited to 4000 bytes. The integer Id columns are
            // non-nullable, so a row without a supplier, buyer or article must still store some
            // number. Qty1 uses the same precision 18, scale 2 as Progress.
            CreateTable(
                "dbo.OfflineEntityBusinessObjects",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        WhenChanged = c.DateTime(nullable: false),
                        ModifyFlag = c.Int(nullable: false),
                        IsNewInstance = c.Boolean(nullable: false),
                        BusinessObject = c.Binary(),
                        BoDataTypeName = c.String(maxLength: 1000),
                        Key = c.Guid(nullable: false),
                        CompanyID = c.Guid(),
                        CompanyName = c.String(maxLength: 255),
                        DeliveryPlantId = c.Int(nullable: false),
                        DeliveryPlantName = c.String(maxLength: 4000),
                        DeliveryPlantDeliveryArea = c.String(maxLength: 4000),
                        SupplierId = c.Int(nullable: false),
                        SupplierName = c.String(maxLength: 4000),
                        SupplierTypeID = c.Int(nullable: false),
                        SupplierTypeName = c.String(maxLength: 255),
                        BuyerId = c.Int(nullable: false),
                        BuyerNr = c.String(maxLength: 4000),
                        BuyerDescription = c.String(maxLength: 255),
                        StockTypeID = c.Int(nullable: false),
                        StockTypeNr = c.String(maxLength: 255),
                        Qty1 = c.Decimal(precision: 18, scale: 2),
                        ArticleId = c.Int(nullable: false),
                        ArticleNr = c.String(maxLength: 255),
                        ContainerMovementTypeID = c.Int(nullable: false),
                        CommPath = c.String(maxLength: 4000),
                        WithoutContainers = c.Boolean(nullable: false),
                        NrExtensionUnits = c.Int(nullable: false),
                        NrPickupUnits = c.Int(nullable: false),
                        NrServiceUnits = c.Int(nullable: false),
                        WithStockChanges = c.Boolean(nullable: false),
                        PickupUnloadData = c.String(maxLength: 4000),
                        ExtensionData = c.String(maxLength: 4000),
                        SessionID = c.Guid(nullable: false),
                        ClientName = c.String(maxLength: 4000),
                        NrLineItems = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // EntryData and EntryDataTypeName are both nullable, so a row may hold a binary
            // payload with its type name, or neither.
            CreateTable(
                "dbo.RecordLogs",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        WhenOccurred = c.DateTime(nullable: false),
                        WhenStarted = c.DateTime(),
                        ProcessID = c.Guid(),
                        EntryData = c.Binary(maxLength: 4000),
                        EntryDataTypeName = c.String(maxLength: 128),
                        myBit = c.Int(nullable: false),
                        LogEnded = c.Boolean(nullable: false),
                        WhenEnded = c.DateTime(),
                        LogStateInfo = c.String(maxLength: 255),
                        ErrorString = c.String(maxLength: 4000),
                        NrErrors = c.Int(nullable: false),
                        TraceLevel = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        /// <summary>
        /// Dropping a table also discards every row it holds, so rolling back this migration loses
        /// all logged and offline data in these tables.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.RecordLogs");
            DropTable("dbo.OfflineEntityBusinessObjects");
            DropTable("dbo.ActiveUsersManagements");
            DropTable("dbo.ActiveRecordLogs");
        }
    }
}
