namespace PsrClientLayer.Singletons
{
    using System;
    using System.Collections.Generic;
    using Handler;

    public class OrganisationUnitStateCacheItem
    {
        public bool IsExpanded { get; set; }
    }

    /// <summary>
    /// Per-session cache of which organisation unit tree nodes are expanded, keyed by unit Id.
    /// </summary>
    public class SingletonOrganisationUnitStateCache
    {
        #region static fields

        private static readonly object Synclock = new object();

        #endregion

        #region private fields

        private Dictionary<Guid, OrganisationUnitStateCacheItem> _organisationUnitStateCacheDictionary;
        #endregion

        #region nested classes

        private class Nested
        {
            // ReSharper disable once ReturnValueOfPureMethodIsNotUsed Yes it is, class is used
            // ReSharper disable once UnusedMember.Local
            static Nested()
            {
            }

            // ReSharper disable once InconsistentNaming Yes Instance is everywhere used in singletons so here should be no exception
            internal static readonly Dictionary<SessionId, SingletonOrganisationUnitStateCache> Instances = new Dictionary<SessionId, SingletonOrganisationUnitStateCache>();
        }

        #endregion

        #region constructors

        private SingletonOrganisationUnitStateCache()
        {
        }
        #endregion

        #region public methods

        public Dictionary<Guid, OrganisationUnitStateCacheItem> GetDictionary()
        {
            lock (Synclock)
            {
                // Returns a copy, so callers can change it without affecting the cache; write
                // changes back with ResetDictionary. Before the first reset the result is empty.
                return _organisationUnitStateCacheDictionary == null ? new Dictionary<Guid, OrganisationUnitStateCacheItem>() : new Dictionary<Guid, OrganisationUnitStateCacheItem>(_organisationUnitStateCacheDictionary);
            }
        }

        public void ResetDictionary(IDictionary<Guid, OrganisationUnitStateCacheItem> newDictionary)
        {
            lock (Synclock)
            {
                // The dictionary is copied, so later changes to the caller's dictionary do not
                // reach the cache; a null argument throws.
                _organisationUnitStateCacheDictionary = new Dictionary<Guid, OrganisationUnitStateCacheItem>(newDictionary);
            }
        }

        public static SingletonOrganisationUnitStateCache GetInstance(SessionId sessionId)
        {
            // The check, add and read all run inside the lock, so no read meets another
            // session's add and only one instance is created per session.
            lock (Nested.Instances)
            {
                if (!Nested.Instances.ContainsKey(sessionId))
                {
                    Nested.Instances.Add(sessionId, new SingletonOrganisationUnitStateCache());
                }

                return Nested.Instances[sessionId];
            }
        }

        #endregion
    }
}
