/*
 * Keeps one grid-layout cache per session: GetInstance creates it on demand and stores it in a
 * static dictionary guarded by a shared lock. Layouts are read from the option handler the first
 * time a name is requested, and later requests are served from memory. SetGridLayout changes only
 * the in-memory copy. DisposeInstance writes every cached entry back through SaveCacheToServer
 * when a current user exists, then removes and clears that session's cache. Each instance guards
 * its own dictionary with a second lock, which disposal takes while it still holds the static
 * lock.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrCredentialExchangeLib;
using PrisaRio;

namespace PsrClientLayer.Utils
{
	public class GridOptionsCache : PsrBindableBase
	{
	    /// <summary>
	    /// A session's cache lives here from its first GetInstance call until DisposeInstance
	    /// removes it.
	    /// </summary>
	    private static readonly Dictionary<SessionId, GridOptionsCache> Instances = new Dictionary<SessionId, GridOptionsCache>();
        private static readonly object InstanceLock = new object();

        private readonly object _dictLock = new object();
        private readonly Dictionary<string, object> _gridLayoutDictionary = new Dictionary<string, object>();

        private GridOptionsCache()
        {
        }

        public static GridOptionsCache GetInstance(SessionId sessionId)
        {
            lock (InstanceLock)
            {
                // The check and the add both run under InstanceLock, so two threads that ask for
                // the same new session receive one shared instance.
                if (!Instances.ContainsKey(sessionId))
                    Instances.Add(sessionId, new GridOptionsCache());
                
                return Instances[sessionId];
            }
        }

        public static void DisposeInstance(SessionId sessionId)
        {
            lock (InstanceLock)
            {
                if (Instances == null || !Instances.ContainsKey(sessionId))
                    return;

                var gridOptionsCache = Instances[sessionId];
                // When there is no current user nothing is saved, but the cache is still dropped
                // and cleared below.
                if (CurrentSession.User != null)
                    gridOptionsCache.SaveCacheToServer(CurrentSession.User.Id);
                Instances.Remove(sessionId);

                lock (gridOptionsCache._dictLock)
                { 
                    gridOptionsCache._gridLayoutDictionary?.Clear();
                }
            }
        }

        public object GetGridLayout(string gridOptionSettingsName)
        {
            // Blank names, null results and failed loads all return an empty XtraSerializer layout
            // string. That fallback is never cached, so the next call for the name asks the server
            // again.
            if(string.IsNullOrWhiteSpace(gridOptionSettingsName))
                return "<XtraSerializer version=\"1.0\" application=\"GridControl\"></XtraSerializer>";

            lock (_dictLock)
            {
                if (!_gridLayoutDictionary.ContainsKey(gridOptionSettingsName))
                {
                    try
                    {
                        var result = Session.OptionHandler.GetObjectOption<object>(gridOptionSettingsName, CurrentSession.User, false);
                        if (result == null)
                            return "<XtraSerializer version=\"1.0\" application=\"GridControl\"></XtraSerializer>";
                        
                        // Only non-null results are cached, and later calls for this name return
                        // the same object without another server call.
                        _gridLayoutDictionary.Add(gridOptionSettingsName, result);
                    }
                    catch (Exception ex)
                    {
                        PsrTrace.ReportMessage(null, "Loading GridControl-Settings (This can be caused by an incompatible database)", ex, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                        return "<XtraSerializer version=\"1.0\" application=\"GridControl\"></XtraSerializer>";
                    }
                }

                return _gridLayoutDictionary[gridOptionSettingsName];
            }
        }

        public void SetGridLayout(string gridOptionSettingsName, object optionValue)
        {
            // Blank names and null values are ignored, so a null value can never replace a cached
            // layout.
            if (string.IsNullOrWhiteSpace(gridOptionSettingsName) || optionValue == null)
                return;

            lock (_dictLock)
            {
                if (_gridLayoutDictionary.ContainsKey(gridOptionSettingsName))
                {
                    _gridLayoutDictionary[gridOptionSettingsName] = optionValue;
                    return;
                }
                
                _gridLayoutDictionary.Add(gridOptionSettingsName, optionValue);
            }
        }

        /// <summary>
        /// Pushes every cached layout under the given id, including layouts that were only read and
        /// never changed. Holding the lock stops SetGridLayout from changing the dictionary while
        /// it is being enumerated.
        /// </summary>
        public void SaveCacheToServer(Guid organisationUnitId)
        {
            lock (_dictLock)
            {
                foreach (var gridOptionPair in _gridLayoutDictionary)
                {
                    Session.OptionHandler.UpdateOptionObject(gridOptionPair.Key, null, 
                        gridOptionPair.Value, organisationUnitId);
                }
            }
        }
    }
}
