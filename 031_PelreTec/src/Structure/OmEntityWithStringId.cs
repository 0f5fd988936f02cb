using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace PelreTec.Structure
{
    /// <summary>
    /// Row of the offline database. EntityState tells the repository how to save it; the values are
    /// those of Entity Framework's EntityState, so the repository hands them on as they are.
    /// </summary>
    public abstract class OmEntityWithStringId : OmEntityINPC
    {
        public enum EntityStates
        {
            Unchanged = System.Data.Entity.EntityState.Unchanged,
            Added = System.Data.Entity.EntityState.Added,
            Deleted = System.Data.Entity.EntityState.Deleted,
            Modified = System.Data.Entity.EntityState.Modified,
        }

        private EntityStates _entityState = EntityStates.Added;
        private DateTime? _lastOfflineChangeTime;
        private bool _deletedInOfflineMode;
        private bool _lastSyncHadError;
        private SyncErrorOperation _lastSyncErrorOperation;

        /// <summary>
        /// A new object is Added until it has been saved or read.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public EntityStates EntityState
        {
            get => _entityState;
            set => SetProperty(ref _entityState, value);
        }

        /// <summary>
        /// The key as text, stored so all tables can be searched by one string id.
        /// </summary>
        [Index]
        [MaxLength(128)]
        public string IdAsString
        {
            get => GetIdAsString();
            set { }
        }

        protected abstract string GetIdAsString();

        public virtual string TypedDataName() => IdAsString;

        public DateTime? LastOfflineChangeTime
        {
            get => _lastOfflineChangeTime;
            set => SetProperty(ref _lastOfflineChangeTime, value);
        }

        public bool DeletedInOfflineMode
        {
            get => _deletedInOfflineMode;
            set => SetProperty(ref _deletedInOfflineMode, value);
        }

        public bool LastSyncHadError
        {
            get => _lastSyncHadError;
            set => SetProperty(ref _lastSyncHadError, value);
        }

        public SyncErrorOperation LastSyncErrorOperation
        {
            get => _lastSyncErrorOperation;
            set => SetProperty(ref _lastSyncErrorOperation, value);
        }
    }
}
