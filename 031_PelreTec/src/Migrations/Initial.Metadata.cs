/*
 * Declares the metadata half of an Entity Framework 6 code-first migration named Initial and its
 * Down step, which removes every foreign key, index and table listed in it. Entity Framework reads
 * the Id, Source and Target values through IMigrationMetadata to order this migration and compare
 * models. The Target value comes from an embedded resource. Down runs in three phases, foreign
 * keys, then indexes, then tables, so no table is dropped while another table's constraint still
 * points at it.
 */
namespace PelreTec.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    internal sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// The ResourceManager looks up resources by this class's full type name in its assembly,
        /// so the resource file must stay embedded under that name or reading Target fails.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(Initial));
        
        /// <summary>
        /// Entity Framework orders migrations by this Id and records it in its history table, so it
        /// must stay unique and keep its leading timestamp digits.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201605231136280_Initial"; }
        }
        
        /// <summary>
        /// Returning null means no source model snapshot is supplied for this migration.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        /// <summary>
        /// Reads the stored model snapshot that Entity Framework compares against the current model
        /// to decide whether model changes are pending; a missing "Target" entry breaks that check.
        /// </summary>
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Reverts this migration by removing its schema objects in an order that dependent
        /// constraints allow.
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first because SQL Server refuses to drop a table that a constraint
            // still references. ContainerItems and Containers each also reference themselves,
            // through BaseContainerItemId and BaseContainerId.
            DropForeignKey("dbo.ContainerItems", "BaseContainerItemId", "dbo.ContainerItems");
            DropForeignKey("dbo.ContainerItems", "ContainerId", "dbo.Containers");
            DropForeignKey("dbo.ContainerItems", "PolicyId", "dbo.Policies");
            DropForeignKey("dbo.Containers", "DocumentDataId", "dbo.DocumentDatas");
            DropForeignKey("dbo.Containers", "BaseContainerId", "dbo.Containers");
            DropForeignKey("dbo.DataTags", "TagId", "dbo.Tags");
            // Each index is named by its table and column set, so a column list here must match
            // the one used when the index was created.
            DropIndex("dbo.Applications", new[] { "Name" });
            DropIndex("dbo.Applications", new[] { "IdAsString" });
            DropIndex("dbo.Applications", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.Applications", new[] { "TimeStamp" });
            DropIndex("dbo.ContainerItems", new[] { "ContainerItemType" });
            DropIndex("dbo.ContainerItems", new[] { "BaseContainerItemId" });
            DropIndex("dbo.ContainerItems", new[] { "ContainerId" });
            DropIndex("dbo.ContainerItems", new[] { "PolicyId" });
            DropIndex("dbo.ContainerItems", new[] { "Position" });
            DropIndex("dbo.ContainerItems", new[] { "Value" });
            DropIndex("dbo.ContainerItems", new[] { "Name" });
            DropIndex("dbo.ContainerItems", new[] { "IdAsString" });
            DropIndex("dbo.ContainerItems", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.ContainerItems", new[] { "TimeStamp" });
            DropIndex("dbo.Containers", new[] { "DocumentPath" });
            DropIndex("dbo.Containers", new[] { "DocumentDataId" });
            DropIndex("dbo.Containers", new[] { "BaseContainerId" });
            DropIndex("dbo.Containers", new[] { "ContainerType" });
            DropIndex("dbo.Containers", new[] { "Name" });
            DropIndex("dbo.Containers", new[] { "IdAsString" });
            DropIndex("dbo.Containers", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.Containers", new[] { "TimeStamp" });
            DropIndex("dbo.Tags", new[] { "Name" });
            DropIndex("dbo.Tags", new[] { "IdAsString" });
            DropIndex("dbo.Tags", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.Tags", new[] { "TimeStamp" });
            DropIndex("dbo.Roles", new[] { "RoleName" });
            DropIndex("dbo.Roles", new[] { "IdAsString" });
            DropIndex("dbo.Roles", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.Roles", new[] { "TimeStamp" });
            DropIndex("dbo.OrganisationUnitGroups", new[] { "GroupName" });
            DropIndex("dbo.OrganisationUnitGroups", new[] { "IdAsString" });
            DropIndex("dbo.OrganisationUnitGroups", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.OrganisationUnitGroups", new[] { "TimeStamp" });
            DropIndex("dbo.OrganisationUnitUsers", new[] { "UserName" });
            DropIndex("dbo.OrganisationUnitUsers", new[] { "IdAsString" });
            DropIndex("dbo.OrganisationUnitUsers", new[] { "ChangedOrganisationUnitId" });
            DropIndex("dbo.OrganisationUnitUsers", new[] { "TimeStamp" });
            DropIndex("dbo.Options", new[] { "IdAsString" });
            DropIndex("dbo.Options", new[] { "Group" });
            DropIndex("dbo.Options", new[] { "Name" });
            DropIndex("dbo.Options", new[] { "DataId" });
            DropIndex("dbo.Policies", new[] { "IdAsString" });
            DropIndex("dbo.DocumentDatas", new[] { "IdAsString" });
            DropIndex("dbo.DataTags", new[] { "IdAsString" });
            DropIndex("dbo.DataTags", new[] { "OrganisationUnitId" });
            DropIndex("dbo.DataTags", new[] { "TagId" });
            DropIndex("dbo.DataTags", new[] { "DataId" });
            DropIndex("dbo.DataRights", new[] { "ValidTo" });
            DropIndex("dbo.DataRights", new[] { "ValidFrom" });
            DropIndex("dbo.DataRights", new[] { "Rights" });
            DropIndex("dbo.DataRights", new[] { "IdAsString" });
            DropIndex("dbo.DataRights", new[] { "LegitimateId" });
            DropIndex("dbo.DataRights", new[] { "DataId" });
            DropIndex("dbo.DataBindings", new[] { "IdAsString" });
            DropIndex("dbo.DataBindings", new[] { "ParentDataId" });
            DropIndex("dbo.DataBindings", new[] { "DataId" });
            // With the listed foreign keys already removed, these tables can be dropped in this
            // order even though ContainerItems references Containers and Policies.
            DropTable("dbo.Applications");
            DropTable("dbo.ContainerItems");
            DropTable("dbo.Containers");
            DropTable("dbo.Tags");
            DropTable("dbo.Roles");
            DropTable("dbo.OrganisationUnitGroups");
            DropTable("dbo.OrganisationUnitUsers");
            DropTable("dbo.Options");
            DropTable("dbo.Policies");
            DropTable("dbo.DocumentDatas");
            DropTable("dbo.DataTags");
            DropTable("dbo.DataRights");
            DropTable("dbo.DataBindings");
        }
    }
}
