/*
 * Keeps one Active Directory profile cache per session, keyed by profile id. GetInstance creates a
 * session's instance, and its constructor subscribes the add, edit, remove and right-changed
 * handlers when the session has aggregators. The ActiveDirectoryProfiles property fills the
 * dictionary on first read with the full list from the session's handler. After that, each handler
 * keeps it in step one profile at a time. DisposeInstance drops the session's instance and
 * releases its dictionary.
 */
namespace PsrClientLayer.Singletons
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Base;
    using Handler;
    using AlleRo;
    using QuaveVia.PsrService;

    public sealed class SingletonActiveDirectoryProfilesList : PsrModelBase
    {
        #region static fields

        /// <summary>
        /// Guards the first build of the profile dictionary. Because it is static, a first build in
        /// one session's instance waits on a build in any other.
        /// </summary>
        private static readonly object Synclock = new object();
        /// <summary>
        /// A default-constructed filter, shared by every full list load.
        /// </summary>
        private static readonly ListFilter EmptyListFilter = new ListFilter();

        #endregion

        #region private fields

        /// <summary>
        /// Null until the first read of ActiveDirectoryProfiles, and set back to null by
        /// DisposeInstance.
        /// </summary>
        private Dictionary<Guid, JalrotorActiveDirectoryProfile> _activeDirectoryProfiles;

        #endregion

        #region nested classes

        /// <summary>
        /// Holds the map from session to instance; the empty static constructor makes the map
        /// initialise on first use of this class.
        /// </summary>
        private class Nested
        {
            // ReSharper disable once ReturnValueOfPureMethodIsNotUsed Yes it is, class is used
            // ReSharper disable once UnusedMember.Local
            static Nested()
            {
            }

            // ReSharper disable once InconsistentNaming Yes Instance is everywhere used in singletons so here should be no exception
            internal static readonly Dictionary<SessionId, SingletonActiveDirectoryProfilesList> Instances = new Dictionary<SessionId, SingletonActiveDirectoryProfilesList>();
        }

        #endregion

        #region constructors

        private SingletonActiveDirectoryProfilesList()
        {
            // Without aggregators no handler is subscribed, so the dictionary only ever holds what
            // the first load returned.
            if (CurrentSession.Aggregators != null)
            {
                CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorActiveDirectoryProfile>(OnProfileAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorActiveDirectoryProfile>(OnProfileChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorActiveDirectoryProfile>(OnProfileRemoved);
                CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            }
        }
        #endregion

        #region public properties

        public Dictionary<Guid, JalrotorActiveDirectoryProfile> ActiveDirectoryProfiles
        {
            get
            {
                if (_activeDirectoryProfiles != null)
                {
                    return _activeDirectoryProfiles;
                }

                // The list is fetched before the lock is taken, so two first readers can both
                // fetch. Only the one that enters the lock first builds the dictionary; the other
                // finds it set and returns it.
                var activeDirectoryProfileList = GetProfilesList();

                lock (Synclock)
                {
                    if (_activeDirectoryProfiles != null)
                    {
                        return _activeDirectoryProfiles;
                    }
                    else
                    {
                        _activeDirectoryProfiles = new Dictionary<Guid, JalrotorActiveDirectoryProfile>();

                        // A null list, which comes back when there is no Session, still leaves an
                        // empty non-null dictionary, so later reads do not fetch again.
                        if (activeDirectoryProfileList == null)
                        {

                            return _activeDirectoryProfiles;
                        }

                        foreach (var profile in activeDirectoryProfileList)
                        {
                            // Dictionary.Add throws ArgumentException if the list holds two
                            // profiles with the same Id.
                            _activeDirectoryProfiles.Add(profile.Id, profile);
                        }


                        return _activeDirectoryProfiles;
                    }
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns null when Session is null. Any exception from the handler is logged and replaced
        /// by an empty list, so the cache is built empty instead of failing.
        /// </summary>
        private IEnumerable<JalrotorActiveDirectoryProfile> GetProfilesList()
        {
            try
            {
                return Session?.ActiveDirectoryHandler.GetActiveDirectoryProfileList(EmptyListFilter);

            }
            catch (Exception ex)
            {
                PrisaRio.PsrTrace.ReportMessage(null, "Exception on SingletonActiveDirectoryProfileList", ex, PrisaRio.PsrTraceCategories.Client, PrisaRio.EscalationLevels.ErrorMessage);

                return new List<JalrotorActiveDirectoryProfile>();
            }
        }

        /// <summary>
        /// Ignores null profiles, empty ids and ids already cached. Reading ActiveDirectoryProfiles
        /// here runs the full load first if it has not happened yet, so a profile already in that
        /// list is skipped as known.
        /// </summary>
        private void OnProfileAdded(JalrotorActiveDirectoryProfile activeDirectoryProfile)
        {
            if (activeDirectoryProfile == null)
            {
                return;
            }

            if (activeDirectoryProfile.Id == Guid.Empty)
            {
                return;
            }

            if (ActiveDirectoryProfiles.ContainsKey(activeDirectoryProfile.Id))
            {
                return;
            }

            ActiveDirectoryProfiles.Add(activeDirectoryProfile.Id, activeDirectoryProfile);
        }

        /// <summary>
        /// Only replaces a profile that is already cached; an edit for an unknown id is dropped,
        /// not added.
        /// </summary>
        private void OnProfileChanged(JalrotorActiveDirectoryProfile activeDirectoryProfile)
        {
            if (activeDirectoryProfile == null)
            {
                return;
            }

            if (activeDirectoryProfile.Id == Guid.Empty)
            {
                return;
            }

            ActiveDirectoryProfiles.TryGetValue(activeDirectoryProfile.Id, out var existing);

            if (existing == null) return;

            ActiveDirectoryProfiles[activeDirectoryProfile.Id] = activeDirectoryProfile;
        }

        /// <summary>
        /// Removes by id, so the passed object need not be the cached instance; unknown ids are
        /// ignored.
        /// </summary>
        private void OnProfileRemoved(JalrotorActiveDirectoryProfile activeDirectoryProfile)
        {
            if (activeDirectoryProfile == null)
            {
                return;
            }

            if (activeDirectoryProfile.Id == Guid.Empty)
            {
                return;
            }

            ActiveDirectoryProfiles.TryGetValue(activeDirectoryProfile.Id, out var existing);

            if (existing == null) return;

            ActiveDirectoryProfiles.Remove(activeDirectoryProfile.Id);
        }

        /// <summary>
        /// Reloads the one profile named by the event and reconciles the cache. If the profile is
        /// cached and reloaded, it is replaced; if cached but not returned, it is removed; if new
        /// and returned, it is added; if neither, nothing happens. Errors are logged, not rethrown.
        /// </summary>
        private async void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject == null)
            {
                return;
            }

            try
            {
                // Events for other entity types, or with an empty data id, leave this cache
                // untouched.
                if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeActiveDirectoryProfile || rightBindingObject.DataId == Guid.Empty)
                {
                    return;
                }

                var profile = await LoadAsync(() =>
                {
                    // The filter limits the list to the event's DataId, and only the first match
                    // is used.
                    var singleFilter = new ListFilter() { DataId = rightBindingObject.DataId, SaveFilter = false };
                    var list = Session?.ActiveDirectoryHandler.GetActiveDirectoryProfileList(singleFilter);
                    return list?.FirstOrDefault();
                });
                ActiveDirectoryProfiles.TryGetValue(rightBindingObject.DataId, out var existingProfile);
                if (existingProfile != null)
                {
                    if (profile == null)
                    {
                        // The cached profile is passed because the reload returned nothing to take
                        // the id from.
                        OnProfileRemoved(existingProfile);
                    }
                    else
                    {
                        OnProfileChanged(profile);
                    }
                }
                else
                {
                    if (profile != null)
                    {
                        OnProfileAdded(profile);
                    }
                }
            }
            catch (Exception e)
            {
                PrisaRio.PsrTrace.ReportMessage(null, "SingletonActiveDirectoryProfilesList->OnDataRightsChanged->", e, PrisaRio.PsrTraceCategories.Client,
                    PrisaRio.EscalationLevels.ErrorMessage);
            }
        }

        public static SingletonActiveDirectoryProfilesList GetInstance(SessionId sessionId)
        {
            // The check, add and read all run inside the lock, so no read meets another
            // session's add and only one instance is created per session.
            lock (Nested.Instances)
            {
                if (!Nested.Instances.ContainsKey(sessionId))
                {
                    Nested.Instances.Add(sessionId, new SingletonActiveDirectoryProfilesList());
                }

                return Nested.Instances[sessionId];
            }
        }

        /// <summary>
        /// Destroys the singleton instance of this class for the specified SessionId
        /// </summary>
        /// <param name="sessionId">The session id of the instance to destroy.</param>
        public static void DisposeInstance(SessionId sessionId)
        {
            lock (Nested.Instances)
            {
                //Locking in order to ensure that only one instance has been destroyed
                if (!Nested.Instances.ContainsKey(sessionId))
                {
                    return;
                }

                var instance = Nested.Instances[sessionId];
                Nested.Instances.Remove(sessionId);
                // Clearing the field means a caller still holding this instance rebuilds the
                // dictionary on its next read.
                instance._activeDirectoryProfiles = null;
            }
        }

        #endregion

        #region overrides

        protected override void DisposeModel()
        {
        }

        #endregion
    }
}
