/*
 * Provides two unrelated static helpers: an in-process cache and an Entity Framework model setup
 * for offline mode. The cache stores values in one named MemoryCache under a key built from the
 * calling member's name, the caller's key and the value type, so entries are private to the method
 * that wrote them unless a caller passes callerName explicitly. The model setup takes the
 * DbModelBuilder it is given and adds table mappings for the offline entity types.
 */
using PelreTec.Structure;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace PelreTec
{
    public static class ObjectCacheByCallerAndKey
    {
        /// <summary>
        /// Shared by every caller in the process; all methods below go through this one instance.
        /// </summary>
        private static System.Runtime.Caching.MemoryCache memoryCache = new System.Runtime.Caching.MemoryCache("ObjectCacheByCallerAndKey");

        static ObjectCacheByCallerAndKey()
        {

        }

        /// <summary>
        /// Joins the parts with no separator, so different splits can collide: caller "GetUsers",
        /// key "42", T string gives "GetUsers42System.String", the same as caller "GetUser" with
        /// key "s42". The type part lets the same caller and key hold one entry per type.
        /// </summary>
        private static string GenerateKey<T>(string callerName, string key)
        {
            return callerName + key + typeof(T);
        }

        /// <summary>
        /// Lets struct callers tell a missing entry from a stored default, since GetStruct returns
        /// default for both.
        /// </summary>
        public static bool Contains<T>(string key, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            return memoryCache.Contains(GenerateKey<T>(callerName, key));
        }

        /// <summary>
        /// Returns null when nothing is stored under this caller, key and type.
        /// </summary>
        public static T Get<T>(string key, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null) where T : class
        {
            return memoryCache.Get(GenerateKey<T>(callerName, key)) as T;
        }

        /// <summary>
        /// Gives default(T), such as 0 for int, when the entry is missing, so check Contains first
        /// if a real zero must be told apart.
        /// </summary>
        public static T GetStruct<T>(string key, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null) where T : struct
        {
            var internalKey = GenerateKey<T>(callerName, key);
            var cacheValue = memoryCache.Get(internalKey);
            if (cacheValue == null)
            {
                return default(T);
            }
            // Unboxes the stored value; the type in the key makes it match T.
            return (T)cacheValue;
        }

        /// <summary>
        /// Stores the value with no expiration policy; passing null removes the entry and stores
        /// nothing.
        /// </summary>
        public static void Add<T>(T value, string key, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            string internalKey = GenerateKey<T>(callerName, key);
            // MemoryCache.Add does not replace an existing entry, so the old one is removed first
            // to make this an overwrite.
            memoryCache.Remove(internalKey);
            if (value == null)
            {
                return;
            }
            else
            {
                memoryCache.Add(internalKey, value, null);
            }
        }

        /// <summary>
        /// Same as the other overload, but the entry expires expirationSeconds after now, measured
        /// from local time.
        /// </summary>
        public static void Add<T>(T value, int expirationSeconds, string key, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            string internalKey = GenerateKey<T>(callerName, key);
            memoryCache.Remove(internalKey);
            if (value == null)
            {
                return;
            }
            else
            {
                memoryCache.Add(internalKey, value, new System.Runtime.Caching.CacheItemPolicy() { AbsoluteExpiration = DateTime.Now.AddSeconds(expirationSeconds) });
            }
        }

        /// <summary>
        /// Must use the same T, key and caller name as the Add, or the built key differs and
        /// nothing is removed.
        /// </summary>
        public static void Remove<T>(string key, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            string internalKey = GenerateKey<T>(callerName, key);
            memoryCache.Remove(internalKey);
        }
    }

    internal static class OfflineModeDbModel
    {
        /// <summary>
        /// Initializes the Model for Entity Framework.
        /// </summary>
        public static void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Each MapInheritedProperties plus ToTable pair maps one concrete type to its own
            // table, with the columns of its base types copied into that table.
            modelBuilder.Entity<OmOrganisationUnitUser>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("OrganisationUnitUsers");
                });
            modelBuilder.Entity<OmOrganisationUnitGroup>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("OrganisationUnitGroups");
                });
            modelBuilder.Entity<OmRole>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("Roles");
                });
            modelBuilder.Entity<OmTag>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("Tags");
                });
            modelBuilder.Entity<OmContainer>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("Containers");
                });
            modelBuilder.Entity<OmContainerItem>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("ContainerItems");
                });
            modelBuilder.Entity<OmDocumentData>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("DocumentDatas");
                });
            modelBuilder.Entity<OmApplication>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("Applications");
                });
            modelBuilder.Entity<OmDataRight>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("DataRights");
                });
            // Composite key: one row per DataId and LegitimateId pair, so one DataId can appear
            // with many LegitimateIds but never twice with the same one.
            modelBuilder.Entity<OmDataRight>().HasKey(r => new { r.DataId, r.LegitimateId });
            modelBuilder.Entity<OmDataBinding>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("DataBindings");
                });
            modelBuilder.Entity<OmDatabaseInfo>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("DbInfos");
                });
            // Composite key of DataId and ParentDataId, so a data item can be bound to several
            // parents but only once to each.
            modelBuilder.Entity<OmDataBinding>().HasKey(c => new { c.DataId, c.ParentDataId });
            modelBuilder.Entity<OmDataTag>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("DataTags");
                });
            // Unlike the types above, all option subtypes share the single Options table, and the
            // integer "Type" column holds the OptionTypes value that tells Entity Framework which
            // subtype each row is.
            modelBuilder.Entity<OmOption>()
                    .Map<OmOptionString>(m =>
                   {
                       // A row whose Type equals OptionTypes.String loads as OmOptionString; each
                       // Map below pairs one subtype with one enum value in the same way.
                       m.Requires("Type").HasValue((int)OptionTypes.String);
                   })
                    .Map<OmOptionDateTime>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.DateTime);
                   })
                    .Map<OmOptionBoolean>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.Boolean);
                   })
                    .Map<OmOptionList>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.List);
                   })
                    .Map<OmOptionFile>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.File);
                   })
                    .Map<OmOptionFolder>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.Folder);
                   })
                    .Map<OmOptionTime>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.Time);
                   })
                    .Map<OmOptionInteger>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.Integer);
                   })
                    .Map<OmOptionDouble>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.Double);
                   })
                    .Map<OmOptionPassword>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.Password);
                   })
                    .Map<OmOptionIntegerExt>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.IntegerExt);
                   })
                    .Map<OmOptionDoubleExt>(m =>
                   {
                       m.Requires("Type").HasValue((int)OptionTypes.DoubleExt);
                   })
                    .ToTable("Options");
            // Back to one table per concrete type for the last two entities.
            modelBuilder.Entity<OmPolicy>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("Policies");
                });
            modelBuilder.Entity<OmSavedEvent>().
                Map(m =>
                {
                    m.MapInheritedProperties();
                    m.ToTable("SavedEvents");
                });
        }
    }
}
