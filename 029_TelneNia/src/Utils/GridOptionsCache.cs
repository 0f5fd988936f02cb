/*
 * Caches grid layout strings for each session, keyed by option name, so each layout is read from
 * the option handler at most once. The static Instances map keeps one cache per session id,
 * guarded by InstanceLock. GetGridLayout loads entries on demand, SetGridLayout changes them only
 * in memory, and SaveCacheToServer writes every cached entry back. DisposeInstance drops the
 * session's cache. A later GetInstance for the same session starts a new, empty cache.
 */
using TelneNia.Base;
using System;
using System.Collections.Generic;

using PrisaRio;
using TelneNia.Handler;
using BridaTix.Helpers;

namespace TelneNia.Utils
{
    public class GridOptionsCache:PsrBindableBase
    {
        #region Fields

        /// <summary>
        /// One cache per session; this map is only read or changed while InstanceLock is held.
        /// </summary>
        private static readonly Dictionary<OmSessionId,GridOptionsCache> Instances = new Dictionary<OmSessionId,GridOptionsCache>();
        private static readonly object InstanceLock = new object();

        /// <summary>
        /// Guards this instance's layout dictionary; code that holds both locks takes InstanceLock
        /// first and then this one.
        /// </summary>
        private readonly object _dictLock = new object();
        private readonly Dictionary<string, string> _gridLayoutDictionary = new Dictionary<string, string>();

        #endregion

        #region Constructer

        private GridOptionsCache(OmSessionId sessionId):base(sessionId)
        {
            
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Check and add happen under the same lock, so two threads asking for a new session still
        /// share one instance.
        /// </summary>
        public static GridOptionsCache GetInstance(OmSessionId sessionId)
        {
            lock (InstanceLock)
            {
                if (!Instances.ContainsKey(sessionId))
                {
                    Instances.Add(sessionId,new GridOptionsCache(sessionId));
                }
                return Instances[sessionId];
            }
        }
        public static void DisposeInstance(OmSessionId sessionId)
        {
            lock (InstanceLock)
            {
                if (!Instances.ContainsKey(sessionId))
                    return;
                var instance = Instances[sessionId];
                Instances.Remove(sessionId);
                // Taking the instance lock makes the clear wait for any get, set or save still
                // running on a reference obtained earlier.
                lock (instance._dictLock)
                {
                    instance._gridLayoutDictionary?.Clear();
                }
            }

        }
        public string GetGridLayout(string gridOptionSettingsName)
        {
            // A blank name returns an empty GridControl layout and does not touch the cache.
            if (string.IsNullOrWhiteSpace(gridOptionSettingsName))
                return "<XtraSerializer version=\"1.0\" application=\"GridControl\"></XtraSerializer>";
            lock (_dictLock)
            {
                if (!_gridLayoutDictionary.ContainsKey(gridOptionSettingsName))
                {
                    try
                    {
                        var option = Session?.OptionHandler.GetObjectOption<string>(gridOptionSettingsName, Session.CurrentUser);
                        // A missing option returns the empty layout without caching it, so the
                        // next call for this name asks the option handler again.
                        if (option == null)
                            return "<XtraSerializer version=\"1.0\" application=\"GridControl\"></XtraSerializer>";
                        _gridLayoutDictionary.Add(gridOptionSettingsName, option);
                    }
                    catch (Exception)
                    {
                        // A failed load is logged and not cached, so the next call for this name
                        // tries to load it again.
                        DebugHelper.AddDebugEntry("Error loading GridControl-Settings: This can be caused by an incompatible database.", PsrTraceCategories.ListFilter, false);
                        return "<XtraSerializer version=\"1.0\" application=\"GridControl\"></XtraSerializer>";
                    }
                }
                return _gridLayoutDictionary[gridOptionSettingsName];
            }
        }
        public void SetGridLayout(string gridOptionSettingsName, string layoutString)
        {
            // A blank name or a null layout is ignored; an empty layout string is still stored.
            if (string.IsNullOrWhiteSpace(gridOptionSettingsName) || layoutString == null)
                return;
            lock (_dictLock)
            {
                if (_gridLayoutDictionary.ContainsKey(gridOptionSettingsName))
                {
                    _gridLayoutDictionary[gridOptionSettingsName] = layoutString;
                }
                else
                {
                    _gridLayoutDictionary.Add(gridOptionSettingsName, layoutString);
                }
            }
        }
        /// <summary>
        /// Writes every cached entry under the given organisation unit, including layouts that were
        /// loaded and never changed, while holding the lock so the set cannot change during the
        /// loop.
        /// </summary>
        public void SaveCacheToServer(Guid organisationUnitId)
        {
            lock (_dictLock)
            {
                foreach (var item in _gridLayoutDictionary)
                {
                    Session.OptionHandler.UpdateOptionObject(item.Key, null, item.Value, organisationUnitId);
                }
            }
        }

        #endregion
    }
}
