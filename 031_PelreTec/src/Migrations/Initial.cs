namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.DataBindings",
                c => new
                    {
                        DataId = c.Guid(nullable: false),
                        ParentDataId = c.Guid(nullable: false),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Nr = c.Int(nullable: false),
                        DescriptionNr = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                    })
                .PrimaryKey(t => new { t.DataId, t.ParentDataId })
                .Index(t => t.DataId)
                .Index(t => t.ParentDataId)
                .Index(t => t.IdAsString);
            
            CreateTable(
                "dbo.DataRights",
                c => new
                    {
                        DataId = c.Guid(nullable: false),
                        LegitimateId = c.Guid(nullable: false),
                        IdAsString = c.String(maxLength: 128),
                        Rights = c.Int(nullable: false),
                        ComputedRights = c.Binary(maxLength: 4000),
                        IsDenied = c.Boolean(nullable: false),
                        ValidFrom = c.DateTime(),
                        ValidTo = c.DateTime(),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                    })
                .PrimaryKey(t => new { t.DataId, t.LegitimateId })
                .Index(t => t.DataId)
                .Index(t => t.LegitimateId)
                .Index(t => t.IdAsString)
                .Index(t => t.Rights)
                .Index(t => t.ValidFrom)
                .Index(t => t.ValidTo);
            
            CreateTable(
                "dbo.DataTags",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        DataId = c.Guid(nullable: false),
                        TagId = c.Guid(nullable: false),
                        OrganisationUnitId = c.Guid(),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Tags", t => t.TagId)
                .Index(t => t.DataId)
                .Index(t => t.TagId)
                .Index(t => t.OrganisationUnitId)
                .Index(t => t.IdAsString);
            
            CreateTable(
                "dbo.DocumentDatas",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Data = c.Binary(),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.IdAsString);
            
            CreateTable(
                "dbo.Policies",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Value = c.String(maxLength: 4000),
                        Position = c.Int(nullable: false),
                        OnlyForAdmin = c.Boolean(nullable: false),
                        IsScanned = c.Boolean(nullable: false),
                        IsCountType = c.Boolean(nullable: false),
                        IsCertificateType = c.Boolean(nullable: false),
                        IsProperty = c.Boolean(nullable: false),
                        IsInterface = c.Boolean(nullable: false),
                        UsingTemplate = c.String(maxLength: 4000),
                        InsertedByEcts = c.String(maxLength: 4000),
                        OpeningTag = c.String(maxLength: 4000),
                        Prefix = c.Int(nullable: false),
                        IsAsString = c.Boolean(nullable: false),
                        IdAsString = c.String(maxLength: 128),
                        ContainerType = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.IdAsString);
            
            CreateTable(
                "dbo.Options",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        DataId = c.Guid(),
                        Name = c.String(maxLength: 450),
                        Group = c.String(maxLength: 500),
                        OptionType = c.Int(nullable: false),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        OnlyForAdmin = c.Boolean(),
                        LastUpdateAsDouble = c.DateTime(),
                        Value = c.Double(),
                        CertificateId = c.String(),
                        Rights = c.Int(),
                        Description = c.String(maxLength: 4000),
                        SortOrder = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.DataId)
                .Index(t => t.Name)
                .Index(t => t.Group)
                .Index(t => t.IdAsString);
            
            CreateTable(
                "dbo.OrganisationUnitUsers",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        Photo = c.Binary(),
                        UserType = c.Int(nullable: false),
                        Description = c.String(maxLength: 4000),
                        UserName = c.String(maxLength: 50),
                        CommonName = c.String(maxLength: 50),
                        MailAddress = c.String(maxLength: 50),
                        Zip = c.String(maxLength: 5),
                        OrganizationId = c.String(maxLength: 10),
                        Department = c.String(maxLength: 50),
                        FunctionGroupName = c.String(maxLength: 50),
                        FixNumber = c.String(maxLength: 50),
                        Street = c.String(maxLength: 50),
                        City = c.String(maxLength: 50),
                        Remark = c.String(maxLength: 200),
                        Signature = c.String(maxLength: 50),
                        OrderNumber = c.String(maxLength: 50),
                        MobileNumber = c.String(maxLength: 50),
                        EncryptedPassword = c.Binary(maxLength: 4000),
                        CertificateThumbprint = c.Binary(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.UserName);
            
            CreateTable(
                "dbo.OrganisationUnitGroups",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        Photo = c.Binary(),
                        GroupType = c.Int(nullable: false),
                        Description = c.String(maxLength: 4000),
                        GroupName = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.GroupName);
            
            CreateTable(
                "dbo.Roles",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        RoleName = c.String(maxLength: 50),
                        Description = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.RoleName);
            
            CreateTable(
                "dbo.Tags",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        Name = c.String(maxLength: 50),
                        Description = c.String(maxLength: 4000),
                        TagType = c.Int(nullable: false),
                        IsSystem = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.Name);
            
            CreateTable(
                "dbo.Containers",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        Name = c.String(maxLength: 255),
                        Value = c.String(maxLength: 4000),
                        ArrayIndex = c.Int(nullable: false),
                        BaseContainerId = c.Guid(),
                        ContainerType = c.String(maxLength: 4000),
                        DocumentDataId = c.Guid(),
                        DocumentPath = c.String(maxLength: 450),
                        EncodingKey = c.String(maxLength: 10),
                        MaxValueLength = c.Long(nullable: false),
                        InvalidCharSetToRemove = c.String(maxLength: 4000),
                        PreviewValue = c.String(maxLength: 200),
                        PreviewMaxLength = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Containers", t => t.BaseContainerId)
                .ForeignKey("dbo.DocumentDatas", t => t.DocumentDataId)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.Name)
                .Index(t => t.ContainerType)
                .Index(t => t.BaseContainerId)
                .Index(t => t.DocumentDataId)
                .Index(t => t.DocumentPath);
            
            CreateTable(
                "dbo.ContainerItems",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        Name = c.String(maxLength: 50),
                        Value = c.String(maxLength: 4000),
                        ArrayIndex = c.Int(nullable: false),
                        ContainerItemType = c.String(maxLength: 450),
                        GuidForCatalogues = c.String(),
                        Locked = c.DateTime(),
                        IsFixedItem = c.Boolean(),
                        IntValue = c.Int(),
                        DecimalValue = c.Decimal(precision: 18, scale: 2),
                        IsExportRelevant = c.Boolean(nullable: false),
                        CustomNumberRangeLength = c.Int(nullable: false),
                        MinLength = c.Int(nullable: false),
                        MaxLength = c.Int(nullable: false),
                        VisibilityFulfillFunction = c.String(maxLength: 4000),
                        AlternativExportFunctionKey = c.String(maxLength: 4000),
                        ValueType = c.Int(nullable: false),
                        IsSignature = c.Boolean(nullable: false),
                        IsReadOnly = c.Boolean(nullable: false),
                        PolicyId = c.Guid(),
                        ContainerId = c.Guid(nullable: false),
                        BaseContainerItemId = c.Guid(),
                        Prefix = c.Int(nullable: false),
                        Remark = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Policies", t => t.PolicyId)
                .ForeignKey("dbo.Containers", t => t.ContainerId)
                .ForeignKey("dbo.ContainerItems", t => t.BaseContainerItemId)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.Name)
                .Index(t => t.Value)
                .Index(t => t.Position)
                .Index(t => t.PolicyId)
                .Index(t => t.ContainerId)
                .Index(t => t.BaseContainerItemId)
                .Index(t => t.ContainerItemType);
            
            CreateTable(
                "dbo.Applications",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ValidFrom = c.DateTime(nullable: false),
                        Deleted = c.DateTime(),
                        ChangedOrganisationUnitId = c.Guid(),
                        TimeStamp = c.Binary(maxLength: 4000),
                        IdAsString = c.String(maxLength: 128),
                        Position = c.Int(nullable: false),
                        Modified = c.Boolean(nullable: false),
                        LastUpdate = c.DateTime(),
                        Name = c.String(maxLength: 255),
                        Value = c.String(maxLength: 4000),
                        ArrayIndex = c.Int(nullable: false),
                        Description = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.TimeStamp)
                .Index(t => t.ChangedOrganisationUnitId)
                .Index(t => t.IdAsString)
                .Index(t => t.Name);
            
        }
    }
}
