using PelreTec.Structure;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Text;

namespace PelreTec
{
    /// <summary>
    /// Registers the SQLite provider that stands in for SQL Server Compact / LocalDB (Windows-only).
    /// </summary>
    public class OfflineModeDbConfiguration : DbConfiguration
    {
        public OfflineModeDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            // The netstandard build of SQLiteConnection does not name its factory.
            SetProviderFactoryResolver(new FactoryResolver());
        }

        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }

    /// <summary>
    /// Context of the offline database. The product's connection strings name a SQL Server Compact
    /// file (Data Source=...sdf) or a LocalDB file (AttachDbFileName=...mdf); both are opened as a
    /// SQLite file at that path. One connection per connection string stays open from Initialize
    /// to CloseConnection and is shared by all contexts, so a TransactionScope spans one connection.
    /// </summary>
    [DbConfigurationType(typeof(OfflineModeDbConfiguration))]
    public class OfflineModeDbContext : DbContext
    {
        private static readonly object ConnectionsLock = new object();
        private static readonly Dictionary<string, SQLiteConnection> Connections = new Dictionary<string, SQLiteConnection>(StringComparer.OrdinalIgnoreCase);

        static OfflineModeDbContext()
        {
            // The schema is made from the model by Initialize, not by an initializer or the migrations.
            Database.SetInitializer<OfflineModeDbContext>(null);
        }

        private OfflineModeDbContext(DbConnection connection, bool isCeDb) : base(connection, false)
        {
            IsCeDb = isCeDb;
            // Entities leave the context at once (repositories load what they need with Include),
            // so they are plain objects without lazy loading.
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false;
        }

        /// <summary>
        /// True for a SQL Server Compact connection string (.sdf file): saves then go in batches.
        /// </summary>
        public bool IsCeDb { get; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Plain base classes: their properties become columns of each table.
            modelBuilder.Ignore<OmEntityINPC>();
            modelBuilder.Ignore<OmEntityWithStringId>();
            modelBuilder.Ignore<OmEntityWithGuid>();
            OfflineModeDbModel.OnModelCreating(modelBuilder);
            // SQL Server's ntext is an unbounded nvarchar in SQLite.
            modelBuilder.Entity<OmApplication>().Property(a => a.ApplicationSettings).HasColumnType("nvarchar");
        }

        /// <summary>
        /// Opens the database of connectionString (creating file and tables when createIfNotExists)
        /// and keeps its connection for GetNewContext. The SQLite stand-in has no encryption, so the
        /// password is not applied to the file.
        /// </summary>
        public static void Initialize(string connectionString, bool createIfNotExists, string password)
        {
            lock (ConnectionsLock)
            {
                if (Connections.ContainsKey(connectionString))
                {
                    return;
                }
                string file = GetDatabaseFile(connectionString);
                bool exists = File.Exists(file);
                if (!exists && !createIfNotExists)
                {
                    throw new FileNotFoundException("Offline database not found", file);
                }
                // Guids are stored as text: the EF6 provider binds Guid query parameters as text,
                // so binary Guids would never match a where clause.
                var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file, FailIfMissing = !createIfNotExists, BinaryGUID = false }.ConnectionString);
                connection.Open();
                // Contains becomes CHARINDEX, which SQLite compares by case; the product's databases don't.
                connection.BindFunction(new SQLiteFunctionAttribute("CHARINDEX", 2, FunctionType.Scalar), new CharIndexIgnoringCase());
                Connections.Add(connectionString, connection);
                if (!exists)
                {
                    using (var context = GetNewContext(connectionString))
                    {
                        context.CreateTables();
                    }
                }
            }
        }

        /// <summary>
        /// A new context on the connection opened by Initialize.
        /// </summary>
        public static OfflineModeDbContext GetNewContext(string connectionString)
        {
            SQLiteConnection connection;
            lock (ConnectionsLock)
            {
                if (!Connections.TryGetValue(connectionString, out connection))
                {
                    throw new InvalidOperationException("OfflineModeDbContext: Initialize was not called for this connection!");
                }
            }
            return new OfflineModeDbContext(connection, GetDatabaseFile(connectionString).EndsWith(".sdf", StringComparison.OrdinalIgnoreCase));
        }

        public static void CloseConnection(string connectionString)
        {
            lock (ConnectionsLock)
            {
                if (Connections.TryGetValue(connectionString, out SQLiteConnection connection))
                {
                    Connections.Remove(connectionString);
                    connection.Dispose();
                }
            }
        }

        /// <summary>
        /// The LocalDB file of the user in directory.
        /// </summary>
        public static string GetLocalDbPath(string directory, Guid userId)
        {
            return Path.Combine(directory, "OfflineDb_" + userId.ToString("N") + ".mdf");
        }

        public string GetTableName<T>() where T : class
        {
            var workspace = ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace;
            var objectItems = (ObjectItemCollection)workspace.GetItemCollection(DataSpace.OSpace);
            var entityType = workspace.GetItems<EntityType>(DataSpace.OSpace).Single(e => objectItems.GetClrType(e) == typeof(T));
            var mapping = workspace.GetItems<EntityContainerMapping>(DataSpace.CSSpace).Single().EntitySetMappings
                .SelectMany(s => s.EntityTypeMappings)
                .First(m => m.EntityType?.Name == entityType.Name || m.IsOfEntityTypes.Any(e => e.Name == entityType.Name));
            var storeSet = mapping.Fragments.First().StoreEntitySet;
            return "\"" + (storeSet.Table ?? storeSet.Name) + "\"";
        }

        private static string GetDatabaseFile(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            if (builder.TryGetValue("AttachDbFileName", out object file) || builder.TryGetValue("Data Source", out file))
            {
                return Environment.ExpandEnvironmentVariables((string)file);
            }
            throw new ArgumentException("No database file in connection string", nameof(connectionString));
        }

        /// <summary>
        /// CHARINDEX(search, text): the 1-based position of search in text, 0 when absent, null with a null argument.
        /// </summary>
        private class CharIndexIgnoringCase : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[1] is DBNull)
                {
                    return null;
                }
                return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.OrdinalIgnoreCase) + 1;
            }
        }

        /// <summary>
        /// Creates the tables of the model (the store schema that Entity Framework derived from it).
        /// </summary>
        private void CreateTables()
        {
            var workspace = ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace;
            foreach (EntitySet set in workspace.GetItems<EntityContainer>(DataSpace.SSpace).Single().BaseEntitySets.OfType<EntitySet>())
            {
                var sql = new StringBuilder("CREATE TABLE \"" + (set.Table ?? set.Name) + "\" (");
                foreach (EdmProperty property in set.ElementType.Properties)
                {
                    sql.Append("\"" + property.Name + "\" " + property.TypeName + (property.Nullable ? "" : " NOT NULL") + ", ");
                }
                sql.Append("PRIMARY KEY (" + string.Join(", ", set.ElementType.KeyMembers.Select(k => "\"" + k.Name + "\"")) + "))");
                Database.ExecuteSqlCommand(sql.ToString());
            }
        }
    }
}
