namespace PelreTec.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.CodeDom.Compiler;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    internal sealed partial class Initial : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.CONSTRUCTION_PROJECT",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        creation_time = c.DateTime(nullable: false),
                        last_updated = c.DateTime(),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        offline_project_id = c.Int(nullable: false),
                        is_downloaded = c.Boolean(nullable: false),
                        download_time = c.DateTime(),
                        opendatabase_data = c.Binary(),
                        offline_mode_version = c.Int(nullable: false),
                        forms_data = c.String(maxLength: 4000),
                        milestone_type = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.id);
            
            CreateTable(
                "dbo.CUSTOMPROPERTY",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        created_by = c.Int(nullable: false),
                        creation_time = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        last_updated = c.DateTime(precision: 7, storeType: "datetime2"),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        value = c.String(maxLength: 255),
                        item_type = c.String(maxLength: 50),
                        value_json = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.id);
            
            CreateTable(
                "dbo.KEYVALUEDICTIONARY",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        created_by = c.Int(nullable: false),
                        creation_time = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        last_updated = c.DateTime(precision: 7, storeType: "datetime2"),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        deleted_flag = c.Boolean(),
                        custom_properties_dictionary_id = c.Guid(),
                        dictionary_data = c.Binary(),
                    })
                .PrimaryKey(t => t.id);
            
            CreateTable(
                "dbo.SCHEMA_VERSION",
                c => new
                    {
                        id = c.Int(nullable: false),
                        schema_version = c.Int(nullable: false),
                        forms_data = c.String(maxLength: 4000),
                        navigation_stop_mode = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.id);
            
            CreateTable(
                "dbo.ROADSEGMENT",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        created_by = c.Int(nullable: false),
                        creation_time = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        last_updated = c.DateTime(precision: 7, storeType: "datetime2"),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        start_location_measure = c.Double(nullable: false),
                        end_location_measure = c.Double(nullable: false),
                        start_ppin = c.Int(nullable: false),
                        end_ppin = c.Int(nullable: false),
                        shape_length = c.Double(nullable: false),
                        total_node_count = c.Int(nullable: false),
                        bore_count = c.Int(nullable: false),
                        start_end_count = c.Int(nullable: false),
                        photo_count = c.Int(nullable: false),
                        base_material_id = c.Guid(),
                        construction_project_id = c.Guid(nullable: false),
                        city_builder_data_json = c.String(maxLength: 4000),
                        highway_number = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.CONSTRUCTION_PROJECT", t => t.construction_project_id)
                .Index(t => t.construction_project_id);
            
            CreateTable(
                "dbo.WORKORDER",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        created_by = c.Int(nullable: false),
                        creation_time = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        last_updated = c.DateTime(precision: 7, storeType: "datetime2"),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        lines_and_points_count = c.Int(nullable: false),
                        lines_and_points_done_count = c.Int(nullable: false),
                        assigned_user = c.String(maxLength: 200),
                        work_order_state = c.String(maxLength: 10),
                        contract_title = c.String(maxLength: 200),
                        sequence_number = c.Long(nullable: false),
                        geometry_data = c.String(maxLength: 4000),
                        work_type_name = c.String(maxLength: 255),
                        work_status = c.String(maxLength: 200),
                        work_type_id = c.Int(nullable: false),
                        my_work_type = c.Guid(nullable: false),
                        road_segment_id = c.Guid(nullable: false),
                        my_base_material_id = c.String(maxLength: 4000),
                        my_status = c.String(maxLength: 450),
                        based_on_work = c.String(maxLength: 10),
                        offline_fse_producer = c.String(maxLength: 4000),
                        my_units_and_quantities_id = c.Guid(nullable: false),
                        based_on_boring_sensor_usage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.ROADSEGMENT", t => t.road_segment_id)
                .Index(t => t.road_segment_id);
            
            CreateStoredProcedure(
                "dbo.InsertCONSTRUCTION_PROJECT",
                c => new
                    {
                        id = c.Guid(),
                        creation_time = c.DateTime(precision: 7),
                        last_updated = c.DateTime(precision: 7),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        offline_project_id = c.Int(),
                        is_downloaded = c.Boolean(),
                        download_time = c.DateTime(precision: 7),
                        offline_mode_version = c.Int(),
                        forms_data = c.String(maxLength: 4000),
                        milestone_type = c.String(maxLength: 50),
                    },
                body:
                    @"INSERT [dbo].[CONSTRUCTION_PROJECT]([id], [creation_time], [last_updated], [data_dictionary_id], [pbu_field_data], [name], [offline_project_id], [is_downloaded], [download_time], [offline_mode_version], [forms_data], [milestone_type])
                      VALUES (@id, @creation_time, @last_updated, @data_dictionary_id, @pbu_field_data, @name, @offline_project_id, @is_downloaded, @download_time, @offline_mode_version, @forms_data, @milestone_type)"
            );
            
            CreateStoredProcedure(
                "dbo.UpdateCONSTRUCTION_PROJECT",
                p => new
                    {
                        id = p.Guid(),
                        creation_time = p.DateTime(precision: 7),
                        last_updated = p.DateTime(precision: 7),
                        data_dictionary_id = p.Guid(),
                        pbu_field_data = p.Binary(maxLength: 4000),
                        name = p.String(maxLength: 128),
                        offline_project_id = p.Int(),
                        is_downloaded = p.Boolean(),
                        download_time = p.DateTime(precision: 7),
                        offline_mode_version = p.Int(),
                        forms_data = p.String(maxLength: 4000),
                        milestone_type = p.String(maxLength: 50),
                    },
                body:
                    @"UPDATE [dbo].[CONSTRUCTION_PROJECT]
                      SET [creation_time] = @creation_time, [last_updated] = @last_updated, [data_dictionary_id] = @data_dictionary_id, [pbu_field_data] = @pbu_field_data, [name] = @name, [offline_project_id] = @offline_project_id, [is_downloaded] = @is_downloaded, [download_time] = @download_time, [offline_mode_version] = @offline_mode_version, [forms_data] = @forms_data, [milestone_type] = @milestone_type
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.DeleteCONSTRUCTION_PROJECT",
                p => new
                    {
                        id = p.Guid(),
                    },
                body:
                    @"DELETE [dbo].[CONSTRUCTION_PROJECT]
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.InsertCUSTOMPROPERTY",
                c => new
                    {
                        id = c.Guid(),
                        created_by = c.Int(),
                        creation_time = c.DateTime(precision: 7),
                        last_updated = c.DateTime(precision: 7),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        value = c.String(maxLength: 255),
                        item_type = c.String(maxLength: 50),
                        value_json = c.String(maxLength: 4000),
                    },
                body:
                    @"INSERT [dbo].[CUSTOMPROPERTY]([id], [created_by], [creation_time], [last_updated], [data_dictionary_id], [pbu_field_data], [name], [value], [item_type], [value_json])
                      VALUES (@id, @created_by, @creation_time, @last_updated, @data_dictionary_id, @pbu_field_data, @name, @value, @item_type, @value_json)"
            );
            
            CreateStoredProcedure(
                "dbo.UpdateCUSTOMPROPERTY",
                p => new
                    {
                        id = p.Guid(),
                        created_by = p.Int(),
                        creation_time = p.DateTime(precision: 7),
                        last_updated = p.DateTime(precision: 7),
                        data_dictionary_id = p.Guid(),
                        pbu_field_data = p.Binary(maxLength: 4000),
                        name = p.String(maxLength: 128),
                        value = p.String(maxLength: 255),
                        item_type = p.String(maxLength: 50),
                        value_json = p.String(maxLength: 4000),
                    },
                body:
                    @"UPDATE [dbo].[CUSTOMPROPERTY]
                      SET [created_by] = @created_by, [creation_time] = @creation_time, [last_updated] = @last_updated, [data_dictionary_id] = @data_dictionary_id, [pbu_field_data] = @pbu_field_data, [name] = @name, [value] = @value, [item_type] = @item_type, [value_json] = @value_json
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.DeleteCUSTOMPROPERTY",
                p => new
                    {
                        id = p.Guid(),
                    },
                body:
                    @"DELETE [dbo].[CUSTOMPROPERTY]
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.InsertKEYVALUEDICTIONARY",
                c => new
                    {
                        id = c.Guid(),
                        created_by = c.Int(),
                        creation_time = c.DateTime(precision: 7),
                        last_updated = c.DateTime(precision: 7),
                        data_dictionary_id = c.Guid(),
                        pbu_field_data = c.Binary(maxLength: 4000),
                        name = c.String(maxLength: 128),
                        deleted_flag = c.Boolean(),
                        custom_properties_dictionary_id = c.Guid(),
                        dictionary_data = c.Binary(),
                    },
                body:
                    @"INSERT [dbo].[KEYVALUEDICTIONARY]([id], [created_by], [creation_time], [last_updated], [data_dictionary_id], [pbu_field_data], [name], [deleted_flag], [custom_properties_dictionary_id], [dictionary_data])
                      VALUES (@id, @created_by, @creation_time, @last_updated, @data_dictionary_id, @pbu_field_data, @name, @deleted_flag, @custom_properties_dictionary_id, @dictionary_data)"
            );
            
            CreateStoredProcedure(
                "dbo.UpdateKEYVALUEDICTIONARY",
                p => new
                    {
                        id = p.Guid(),
                        created_by = p.Int(),
                        creation_time = p.DateTime(precision: 7),
                        last_updated = p.DateTime(precision: 7),
                        data_dictionary_id = p.Guid(),
                        pbu_field_data = p.Binary(maxLength: 4000),
                        name = p.String(maxLength: 128),
                        deleted_flag = p.Boolean(),
                        custom_properties_dictionary_id = p.Guid(),
                        dictionary_data = p.Binary(),
                    },
                body:
                    @"UPDATE [dbo].[KEYVALUEDICTIONARY]
                      SET [created_by] = @created_by, [creation_time] = @creation_time, [last_updated] = @last_updated, [data_dictionary_id] = @data_dictionary_id, [pbu_field_data] = @pbu_field_data, [name] = @name, [deleted_flag] = @deleted_flag, [custom_properties_dictionary_id] = @custom_properties_dictionary_id, [dictionary_data] = @dictionary_data
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.DeleteKEYVALUEDICTIONARY",
                p => new
                    {
                        id = p.Guid(),
                    },
                body:
                    @"DELETE [dbo].[KEYVALUEDICTIONARY]
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.InsertSCHEMA_VERSION",
                c => new
                    {
                        id = c.Int(),
                        schema_version = c.Int(),
                        forms_data = c.String(maxLength: 4000),
                        navigation_stop_mode = c.String(maxLength: 50),
                    },
                body:
                    @"INSERT [dbo].[SCHEMA_VERSION]([id], [schema_version], [forms_data], [navigation_stop_mode])
                      VALUES (@id, @schema_version, @forms_data, @navigation_stop_mode)"
            );
            
            CreateStoredProcedure(
                "dbo.UpdateSCHEMA_VERSION",
                p => new
                    {
                        id = p.Int(),
                        schema_version = p.Int(),
                        forms_data = p.String(maxLength: 4000),
                        navigation_stop_mode = p.String(maxLength: 50),
                    },
                body:
                    @"UPDATE [dbo].[SCHEMA_VERSION]
                      SET [schema_version] = @schema_version, [forms_data] = @forms_data, [navigation_stop_mode] = @navigation_stop_mode
                      WHERE ([id] = @id)"
            );
            
            CreateStoredProcedure(
                "dbo.DeleteSCHEMA_VERSION",
                p => new
                    {
                        id = p.Int(),
                    },
                body:
                    @"DELETE [dbo].[SCHEMA_VERSION]
                      WHERE ([id] = @id)"
            );
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.WORKORDER", "road_segment_id", "dbo.ROADSEGMENT");
            DropForeignKey("dbo.ROADSEGMENT", "construction_project_id", "dbo.CONSTRUCTION_PROJECT");
            DropStoredProcedure("dbo.DeleteSCHEMA_VERSION");
            DropStoredProcedure("dbo.UpdateSCHEMA_VERSION");
            DropStoredProcedure("dbo.InsertSCHEMA_VERSION");
            DropStoredProcedure("dbo.DeleteKEYVALUEDICTIONARY");
            DropStoredProcedure("dbo.UpdateKEYVALUEDICTIONARY");
            DropStoredProcedure("dbo.InsertKEYVALUEDICTIONARY");
            DropStoredProcedure("dbo.DeleteCUSTOMPROPERTY");
            DropStoredProcedure("dbo.UpdateCUSTOMPROPERTY");
            DropStoredProcedure("dbo.InsertCUSTOMPROPERTY");
            DropStoredProcedure("dbo.DeleteCONSTRUCTION_PROJECT");
            DropStoredProcedure("dbo.UpdateCONSTRUCTION_PROJECT");
            DropStoredProcedure("dbo.InsertCONSTRUCTION_PROJECT");
            DropIndex("dbo.WORKORDER", new[] { "road_segment_id" });
            DropIndex("dbo.ROADSEGMENT", new[] { "construction_project_id" });
            DropTable("dbo.WORKORDER");
            DropTable("dbo.ROADSEGMENT");
            DropTable("dbo.SCHEMA_VERSION");
            DropTable("dbo.KEYVALUEDICTIONARY");
            DropTable("dbo.CUSTOMPROPERTY");
            DropTable("dbo.CONSTRUCTION_PROJECT");
        }
    }
}
