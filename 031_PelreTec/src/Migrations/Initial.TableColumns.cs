/*
 * Defines the columns of four tables for an Entity Framework 6 migration. Each method takes a
 * ColumnBuilder and returns an anonymous object. Its property names become the column names,
 * because every column passes name: null, and its property order sets the column order. A function
 * of this shape fits the columnsAction argument of DbMigration.CreateTable. The methods share no
 * state, so they can be called in any order. No column declares a default value or default SQL, so
 * every column marked nullable: false must be given a value on insert, while the nullable: null
 * columns get no NOT NULL constraint.
 */
namespace PelreTec.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    internal sealed partial class Initial : DbMigration {
        [System.Serializable()]
        private sealed partial class TableColumns {
            /// <summary>
            /// Builds the columns for a document table: a required Guid Id, the document body, and
            /// a few state fields. DocumentObject passes maxLength: null, so it becomes an
            /// unbounded binary column (varbinary(max) on SQL Server). QueryCacheColumns has a
            /// column with the same name that is a 4000-character text column, so moving a value
            /// between the two needs a conversion between bytes and text.
            /// </summary>
            internal object DocumentColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                // Id, RecordStateIdx and IsModified are the only required columns here, and an
                // insert that leaves any of them out fails because none has a default. LastAction
                // is capped at 128 characters, so a 129-character value does not fit. CreateDate
                // is an optional datetime.
                return new {
                        Id = c.Guid(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DocumentObject = c.Binary(nullable: null, maxLength: null, fixedLength: null, defaultValue: null, defaultValueSql: null, timestamp: false, name: null, storeType: null, annotations: null),
                        LastAction = c.String(nullable: null, maxLength: 128, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        RecordStateIdx = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        IsModified = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        CreateDate = c.DateTime(nullable: null, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                    };
            }
            
            /// <summary>
            /// Builds the columns for a query-cache table. All seven Boolean columns here are
            /// required, from IsMarkedForDeletion through QueryCacheObjectState, so every insert
            /// must set each flag explicitly. There is no database default to fall back on.
            /// </summary>
            internal object QueryCacheColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                // The four text columns that pass maxLength 4000 leave unicode unset, which EF
                // maps to nvarchar(4000) by default. That is the widest bounded Unicode type SQL
                // Server offers, so JSON, checksum or type text longer than 4000 characters does
                // not fit, and QueryCacheObjectStringId is narrower still at 128.
                // QueryCacheObjectIntId and QueryCacheObjectIntStringId are required integers with
                // identity: false, so the caller supplies their values.
                return new {
                        Id = c.Guid(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DocumentObject = c.String(nullable: null, maxLength: 4000, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        RecordStateIdx = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        IsMarkedForDeletion = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        IsMarkedForSubmit = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        IsMarkedForSubmitDeletion = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        IsIncludedInQueryCache = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        IsMarkedForQueryCacheDeletion = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectAsJson = c.String(nullable: null, maxLength: 4000, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectChecksum = c.String(nullable: null, maxLength: 4000, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectType = c.String(nullable: null, maxLength: 4000, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectIntId = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectIsActive = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectStringId = c.String(nullable: null, maxLength: 128, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectIntStringId = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        QueryCacheObjectState = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        CreateDate = c.DateTime(nullable: null, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                    };
            }
            
            /// <summary>
            /// Builds the columns for a lookup-state table that holds the last object action and
            /// state, plus a group of DownloadResult fields. DownloadResultLookupHashCode is the
            /// only DownloadResult column that is required. Its siblings (flag, time, duration,
            /// error message, error code, original content) are all nullable, so a row can be
            /// inserted with none of them set. LastLookupContentHashCode, LastObjectState and
            /// LastObjectUpdate are also required.
            /// </summary>
            internal object LookupStateColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                // AdditionalLookUpId allows 450 characters, which as nvarchar is 900 bytes, the
                // SQL Server key size limit for a clustered index. The column of the same name in
                // LogColumns holds only 128 characters, so a 200-character id stored here would
                // not fit in a log row. DownloadResultErrorMessage has no maxLength and becomes
                // nvarchar(max), while DownloadResultOriginalContent stops at 4000 characters.
                // RemoteApplicationContextTokenGuid is an optional Guid.
                return new {
                        Id = c.Guid(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        RemoteApplicationContextTokenGuid = c.Guid(nullable: null, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        AdditionalLookUpId = c.String(nullable: null, maxLength: 450, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        AdditionalLookupContent = c.String(nullable: null, maxLength: 500, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastLookupContentHashCode = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectAction = c.String(nullable: null, maxLength: 128, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectState = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectUpdate = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectUpdatedDateTime = c.DateTime(nullable: null, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResult = c.Boolean(nullable: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResultDateTime = c.DateTime(nullable: null, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResultDuration = c.Double(nullable: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResultErrorMessage = c.String(nullable: null, maxLength: null, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResultErrorCode = c.Int(nullable: null, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResultOriginalContent = c.String(nullable: null, maxLength: 4000, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadResultLookupHashCode = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                    };
            }
            
            /// <summary>
            /// Builds the columns for a wide log table. Only five columns are required (Id,
            /// LogDateTime, LookupContentHashCode, Passed and TypeOfRecordHashCode), and every
            /// other column accepts null. Several names shared with LookupStateColumns have
            /// different types here: LastObjectState, LastObjectUpdate and
            /// LastObjectUpdatedDateTime are short strings rather than an int, a Boolean and a
            /// datetime, and LastObjectAction is capped at 50 instead of 128. Values copied between
            /// the two tables therefore need conversion and may not fit. TrackedAction is a
            /// nullable datetime column.
            /// </summary>
            internal object LogColumns(System.Data.Entity.Migrations.Builders.ColumnBuilder c) {
                // Most descriptive strings stop at 50 characters, so a 60-character Message does
                // not fit, while Message2 takes up to 200. LastObjectUpdate holds 5 characters,
                // enough for the text of Boolean.ToString() ("False" is five).
                // LastObjectUpdatedDateTime holds 10, enough for a yyyy-MM-dd form but nothing
                // with a time part. Input1AsJson is binary rather than text, so any JSON must be
                // encoded to at most 4000 bytes, the same bound as Input2 and LookupContent.
                // TypeOfRecord is unbounded binary.
                return new {
                        Id = c.Guid(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LogDateTime = c.DateTime(nullable: false, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        TrackedAction = c.DateTime(nullable: null, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        RemoteApplicationContextTokenGuid = c.Guid(nullable: null, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LookupContent = c.Binary(nullable: null, maxLength: 4000, fixedLength: null, defaultValue: null, defaultValueSql: null, timestamp: false, name: null, storeType: null, annotations: null),
                        AdditionalLookUpId = c.String(nullable: null, maxLength: 128, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LookupContentHashCode = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Passed = c.Boolean(nullable: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        CreateDate = c.DateTime(nullable: null, precision: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        TypeOfRecord = c.Binary(nullable: null, maxLength: null, fixedLength: null, defaultValue: null, defaultValueSql: null, timestamp: false, name: null, storeType: null, annotations: null),
                        TypeOfRecordHashCode = c.Int(nullable: false, identity: false, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        DownloadRequest = c.String(nullable: null, maxLength: 4000, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Action = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectAction = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectState = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectUpdate = c.String(nullable: null, maxLength: 5, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        LastObjectUpdatedDateTime = c.String(nullable: null, maxLength: 10, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Type = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Message = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        MessageType = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Description = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Method = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Message2 = c.String(nullable: null, maxLength: 200, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Module = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Category = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Severity = c.String(nullable: null, maxLength: 50, fixedLength: null, unicode: null, defaultValue: null, defaultValueSql: null, name: null, storeType: null, annotations: null),
                        Input1AsJson = c.Binary(nullable: null, maxLength: 4000, fixedLength: null, defaultValue: null, defaultValueSql: null, timestamp: false, name: null, storeType: null, annotations: null),
                        Input2 = c.Binary(nullable: null, maxLength: 4000, fixedLength: null, defaultValue: null, defaultValueSql: null, timestamp: false, name: null, storeType: null, annotations: null),
                    };
            }
        }
    }
}
