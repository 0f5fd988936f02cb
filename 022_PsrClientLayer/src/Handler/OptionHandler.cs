/*
 * Client-side access point for one session's options, as the server stores them per name and per
 * data item. Single reads go through GetOption, which keeps each result in a per-instance
 * dictionary keyed by name plus data id, under a lock, so repeated reads skip the server. Writes
 * and deletes first remove the matching cache entry and then call the connection's option
 * operations, so the next read fetches fresh data. Objects are stored as JSON text in string
 * options and read back by deserializing. The typed properties at the end read and write the
 * current user's settings through _optionHandler, which InitializeHandlerLinks must set before any
 * of them is used. A System.Timers timer clears the clipboard after a delay the user picks.
 */
using TorsaRo;
using WelroDex;
using JalriZa;
using MtoSerializationLib;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PrisaRio;
using AlleLio.Language;
using PsrServiceClientLayer.ServiceOperations;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Xml.Linq;
using LogLevel = PrisaRio.EscalationLevels;
using JalrotorOption = QuaveVia.PsrService.JalrotorOption;

namespace PsrClientLayer.Handler
{
    /// <summary>
    ///     Deals with all caching and getting of the options
    /// </summary>
    internal class OptionHandler : HandlerBase
    {
        #region Private Fields

        /// <summary>
        /// Static, so one lock is shared by every OptionHandler instance even though each instance
        /// has its own _options dictionary; all cache reads, writes and removals take it.
        /// </summary>
        private static readonly object OptionLock = new object();
        /// <summary>
        /// Cache of loaded options keyed by option name followed by the data id text, or by the
        /// bare name when no data is given. Only non-null server results are ever added.
        /// </summary>
        private readonly Dictionary<string, JalrotorOption> _options;

        #region System Options Fields

        /// <summary>
        /// Default value to show small profile images
        /// </summary>
        public const double DefaultReadingAreaProfileImageSizeSmall = 32.0d;

        /// <summary>
        /// Default value to show medium profile images
        /// </summary>
        public const double DefaultReadingAreaProfileImageSizeMedium = 48.0d;

        /// <summary>
        /// Default value to show large profile images
        /// </summary>
        public const double DefaultReadingAreaProfileImageSizeLarge = 64.0d;

        #endregion Password Options Fields


        #endregion Private Fields


        #region Constructor

        /// <summary>
        /// Starts with an empty cache; nothing is loaded until the first GetOption call for a given
        /// name and data.
        /// </summary>
        public OptionHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection) : base(sessionId, connection)
        {
            _options = new Dictionary<string, JalrotorOption>();
        }
        #endregion Constructor

        /// <summary>
        /// update option
        /// </summary>
        /// <param name="optionType"></param>
        /// <param name="name"></param>
        /// <param name="group"></param>
        /// <param name="value"></param>
        /// <param name="dataId"></param>
        public void UpdateOption(Type optionType, string name, string category, JalrotorOptionGroup group, dynamic value, Guid? dataId)
        {
            // The cache entry is dropped before the server call, so even if the update below
            // throws, the next GetOption reloads the value from the server instead of returning a
            // stale cached copy.
            ClearCache(name, dataId);
            // Picks the server call by comparing optionType against each known option class in
            // turn; the first exact type match wins, and subclasses do not match.
            if (optionType == typeof(JalrotorOptionString))
            {
                // Because value is dynamic, this call is bound at runtime to the overload that
                // fits the value's actual type. A value whose type fits no overload fails there
                // with a runtime binder error.
                Connection.OptionOperations.UpdateStringOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionInteger))
            {
                Connection.OptionOperations.UpdateIntegerOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionDouble))
            {
                Connection.OptionOperations.UpdateDoubleOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionBoolean))
            {
                Connection.OptionOperations.UpdateBooleanOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionDateTime))
            {
                Connection.OptionOperations.UpdateDateTimeOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionFile))
            {
                Connection.OptionOperations.UpdateFileOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionFolder))
            {
                Connection.OptionOperations.UpdateFolderOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionList))
            {
                Connection.OptionOperations.UpdateListOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionTime))
            {
                Connection.OptionOperations.UpdateTimeOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionIntegerExt))
            {
                Connection.OptionOperations.UpdateIntegerExtOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionDoubleExt))
            {
                Connection.OptionOperations.UpdateDoubleExtOption(name, category, group, value, dataId);
            }
            else if (optionType == typeof
                (MtoOptionGlobalEncrypted))
            {
                // Encrypted options are sent already encrypted with the server's public key, so
                // the plain value never leaves the client as is.
                var serverPublicKey = Connection.RightOperations.GetServerPublicKey();
                // A null value is passed through as null rather than encrypted, which lets callers
                // store an empty encrypted option.
                var val = value != null
                    ? JalrotorEncryption.EncryptWithPublicKey(serverPublicKey, value)
                    : null;
                Connection.OptionOperations.UpdateGlobalEncryptedOption(name, category, group, val, dataId);
            }
            else if (optionType == typeof
                (MtoOptionSigned))
            {
                Connection.OptionOperations.UpdateSignedOption(name, category, group, value, dataId);
            }
            else
            {
                // Reached for any optionType not listed above; by now the cache entry for name and
                // dataId has already been removed.
                throw new ArgumentOutOfRangeException(nameof(optionType), "No matching option type found!");
            }
        }


        /// <summary>
        ///     Updates a collection
        /// </summary>
        /// <param name="name">option name</param>
        /// <param name="collection">collection name</param>
        /// <param name="value">value</param>
        /// <param name="dataId">data id, can be null</param>
        public void UpdateCollectionOption(string name, string collection, string value, Guid? dataId)
        {
            // Collection options go straight to the server; this overload does not touch the
            // _options cache.
            Connection.OptionOperations.UpdateCollectionOption(name, collection, value, dataId);
        }

        /// <summary>
        ///     Updates a collection
        /// </summary>
        /// <param name="name">option name</param>
        /// <param name="collection">collection name</param>
        /// <param name="obj">object which will be serialized</param>
        /// <param name="dataId">data id, can be null</param>
        public void UpdateCollectionOption(string name, string collection, object obj, Guid? dataId)
        {
            // Serializes the object to JSON so it can be stored as a plain string collection
            // value; GetCollectionOption<T> reverses this.
            var serializedObject = JsonSerializer.SerializeObject(obj);
            Connection.OptionOperations.UpdateCollectionOption(name, collection, serializedObject, dataId);
        }

        /// <summary>
        ///     Updates a option with a object as value.
        /// </summary>
        /// <param name="name">option name</param>
        /// <param name="category">category</param>
        /// <param name="obj">object which will be serialized</param>
        /// <param name="dataId">data id, can be null</param>
        public void UpdateOptionObject(string name, string category, object obj, Guid? dataId)
        {
            // Stores the object as JSON text in a string option of the system group.
            // GetObjectOption<T> deserializes it again, so both sides must use the same T.
            var serializedObject = JsonSerializer.SerializeObject(obj);
            // Goes through UpdateOption, so the cached entry for name and dataId is cleared before
            // the write.
            UpdateOption(typeof(JalrotorOptionString), name, category, JalrotorOptionGroup.OptionGroupSystem, serializedObject, dataId);
        }

        /// <summary>
        /// Get the boolean option
        /// </summary>
        /// <param name="name">Option name</param>
        /// <param name="throwException">weather to throw an exception or not</param>
        /// <param name="forceReload">force a reload of the option</param>
        /// <param name="defaultValue">default value to return in case of exception</param>
        /// <returns></returns>
        public bool GetBoolOption(string name, bool throwException = false, bool forceReload = false, bool defaultValue = false)
        {
            // Always reads the option for the current session's user; a missing option or one of
            // another type turns into null through the as cast.
            var booleanValue = GetOption(name, CurrentSession.User, throwException, forceReload) as MtoOptionBoolean;
            // Null (missing, wrong type, or a failed load with throwException false) falls back to
            // defaultValue.
            return booleanValue?.ValueBoolean ?? defaultValue;
        }

        /// <summary>
        /// Get a option
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        /// <param name="throwException"></param>
        /// <param name="forceReload"></param>
        /// <returns></returns>
        public JalrotorOption GetOption(string name, JalrotorData data, bool throwException = false, bool forceReload = false)
        {
            // With no connection or no option service there is nothing to ask, so the call quietly
            // returns null instead of throwing.
            if (Connection?.OptionOperations == null)
            {
                return null;
            }

            // A request needs at least a name or a data item; with neither, null is returned and
            // nothing is cached.
            if (data == null && string.IsNullOrEmpty(name))
            {
                return null;
            }

            // Builds the cache key. For a name "X" with data, the key is "X" followed by the text
            // of data.Id; with data null it is just "X". ClearCache(name, dataId) builds the same
            // shape of key, because a null Guid? concatenates as an empty string.
            var cacheId = data != null
                ? name + data.Id.ToString()
                : name;
            // A forced reload skips the cached copy and always goes to the server.
            if (!forceReload)
            {
                // The lookup is done under the lock because other threads may add or remove
                // entries at the same time.
                lock (OptionLock)
                {
                    if (_options.ContainsKey(cacheId))
                    {
                        return _options[cacheId];
                    }
                }
            }

            // Stays null if the server call throws and the exception is swallowed.
            JalrotorOption option = null;
            try
            {
                // The server call runs outside the lock, so a slow request does not block other
                // threads that only read the cache.
                option = Connection.OptionOperations.GetOption(name, data);
            }
            catch (Exception ex)
            {
                // Every failure is logged, whether or not it is rethrown.
                PsrTrace.ReportMessage(null, "Exception on GetOption", ex);
                // With throwException false the exception is swallowed and the method goes on with
                // option null, which ends in a null result unless another thread cached the option
                // in the meantime.
                if (throwException)
                {
                    throw;
                }
            }

            // Second check under the lock: another thread may have loaded and cached the same key
            // while this thread was waiting on the server.
            lock (OptionLock)
            {
                // Without this check, Dictionary.Add below would throw for a key that is already
                // present.
                if (_options.ContainsKey(cacheId))
                {
                    // A forced reload replaces the older entry with the value just fetched.
                    if (forceReload)
                    {
                        // The entry is removed here; if the fresh option turns out to be null, the
                        // key is left uncached.
                        _options.Remove(cacheId);
                    }
                    else
                    {
                        // The non-forced case keeps the copy another thread cached first and
                        // discards the one just fetched, so all callers see the same instance.
                        return _options[cacheId];
                    }
                }

                // Null results are not cached, so a missing option is asked for again on every
                // call.
                if (option == null)
                {
                    return null;
                }
                // The key is known to be absent at this point, so Add cannot hit a duplicate.
                _options.Add(cacheId, option);
                // Logs the option name and, through DataName, which data item it was loaded for.
                PsrTrace.ReportMessage(null, $@"{option.Name} for {data?.DataName()} loaded and added to cache");
            }

            // The fresh server value is returned only when it was also stored in the cache.
            return option;
        }
        /// <summary>
        /// Get the string representation of an encrypted option
        /// </summary>
        /// <param name="name"></param>
        /// <param name="throwException"></param>
        /// <param name="forceReload"></param>
        /// <returns></returns>
        public string GetEncryptedOption(string name, bool throwException = false, bool forceReload = false)
        {
            // Reads the current user's option; anything that is not an encrypted option becomes
            // null.
            var option = GetOption(name, CurrentSession.User, throwException, forceReload) as MtoOptionGlobalEncrypted;
            // Covers a missing option, an option of another type, and an option with no stored
            // encrypted value.
            if (option?.ValueEncrypted == null)
            {
                return null;
            }
            // Decryption uses the current user's private RSA key taken from the connection, not
            // the server key that UpdateOption encrypts with.
            var rsaKey = Connection.CurrentUserKey.GetRsa();
            var decrypted = JalrotorEncryption.DecryptWithPrivateKey(rsaKey, option.ValueEncrypted);
            // Turns the decrypted result into text.
            return decrypted.GetText();
        }
        /// <summary>
        /// Get a object from an option.
        /// </summary>
        /// <typeparam name="T">Any type which is not anonymous</typeparam>
        /// <param name="name">Name of the option which value should be deserialized</param>
        /// <param name="data">option data</param>
        /// <param name="throwException">Force to throw an exception</param>
        /// <returns>De-Serialized object</returns>
        public T GetObjectOption<T>(string name, JalrotorData data, bool throwException = false)
        {
            // Uses the cache like any other read; no forced reload is possible through this
            // method.
            var option = GetOption(name, data, throwException);
            if (option == null)
            {
                return default(T);
            }

            // Only string options carry JSON; any other option type becomes null here and yields
            // default(T).
            var serializedValue = option as JalrotorOptionString;
            // The literal text "null" is what JSON holds for a null object, so it is treated the
            // same as no value and returns default(T) without deserializing.
            if (serializedValue?.ValueString == null || serializedValue.ValueString == "null")
            {
                return default(T);
            }

            // Deserialization errors are not caught here and reach the caller even when
            // throwException is false.
            return JsonSerializer.DeserializeObject<T>(serializedValue.ValueString);
        }
        /// <summary>
        /// Clear the whole cache
        /// </summary>
        public void ClearCache()
        {
            // Empties the cache for this instance only; other handlers keep their own entries.
            lock (OptionLock)
            {
                _options.Clear();
            }
            PsrTrace.ReportMessage(null, "Cleared option cache");
        }
        /// <summary>
        /// Clear the cache
        /// </summary>
        /// <param name="name">option to delete</param>
        /// <param name="dataId">dataId to delete</param>
        public void ClearCache(string name, Guid? dataId)
        {
            // Same key shape as in GetOption. For name "X" and a null dataId the key is just "X";
            // with a dataId it is "X" followed by the Guid's text.
            var cacheId = (name + dataId);
            lock (OptionLock)
            {
                // Nothing is cached under that key, so there is nothing to remove or log.
                if (!_options.ContainsKey(cacheId))
                {
                    return;
                }
                // The name is read before removal so it can be used in the log message.
                var value = _options[cacheId].Name;
                _options.Remove(cacheId);
                PsrTrace.ReportMessage(null, $@"{value} removed from option cache.");
            }
        }
        /// <summary>
        /// Load multiple options
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public List<JalrotorOption> GetOptions(List<JalrotorOptionGroup> groups, JalrotorData data)
        {
            // Bulk loads go straight to the server and are not put into the _options cache.
            return Connection.OptionOperations.GetOptions(groups, data);
        }

        /// <summary>
        /// Get a collection option
        /// </summary>
        /// <param name="name">option to look for</param>
        /// <param name="collection">collection to load</param>
        /// <returns></returns>
        public JalrotorOptionString GetCollectionOption(string name, string collection)
        {
            // Read straight from the server each time; collection values are never cached.
            return Connection.OptionOperations.GetCollectionOption(name, collection);
        }
        /// <summary>
        /// Get a collection option serialized.
        /// </summary>
        /// <typeparam name="T">Any type</typeparam>
        /// <param name="name">option to look for</param>
        /// <param name="collection">collection to load</param>
        /// <returns></returns>
        public T GetCollectionOption<T>(string name, string collection)
        {
            // Same server read as the non-generic overload, followed by JSON deserialization of
            // its string value.
            var collItem = Connection.OptionOperations.GetCollectionOption(name, collection);
            // A missing item or one without a string value gives default(T) instead of a
            // deserialization attempt.
            if (collItem?.ValueString == null)
            {
                return default(T);
            }
            return JsonSerializer.DeserializeObject<T>(collItem.ValueString);
        }
        /// <summary>
        /// Get the keys from all items in the collection
        /// </summary>
        /// <param name="collection">collection to load</param>
        /// <returns></returns>
        public List<string> GetCollectionOptionList(string collection)
        {
            // Returns whatever key list the server sends, with no caching.
            return Connection.OptionOperations.GetCollectionOptionList(collection);
        }

        /// <summary>
        /// Deletes all options of the given groups for one data item.
        /// </summary>
        public void DeleteDataOptions(List<JalrotorOptionGroup> groups, Guid dataId)
        {
            // The whole cache is cleared rather than single keys, since the names of the deleted
            // options are not known here.
            ClearCache();
            Connection.OptionOperations.DeleteDataOptions(groups, dataId);
        }

        /// <summary>
        /// Delete a option
        /// </summary>
        /// <param name="name">name of option</param>
        /// <param name="dataId">data id otof option</param>
        public void DeleteOption(string name, Guid? dataId)
        {
            // Cache entry first, then the server delete, so a later read cannot return the deleted
            // option from the cache.
            ClearCache(name, dataId);
            Connection.OptionOperations.DeleteOption(name, dataId);
        }

        public void DeleteCollectionOption(string name, string collection, Guid? dataId)
        {
            // Only the name plus dataId cache key is cleared; the collection name is not part of
            // that key.
            ClearCache(name, dataId);
            Connection.OptionOperations.DeleteCollectionOption(name, collection, dataId);
        }

        /// <summary>
        /// Check of the current user is allowed to change the option 
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public bool UserCanChangeOption(JalrotorOption option)
        {
            // With no option to check, the answer is no.
            if (option == null)
            {
                return false;
            }
            // The permission check is made against the option's group on the server side.
            return Connection.OptionOperations.HasGroupSecurityLevel(option.Group);
        }

        /// <summary>
        /// Server check whether the current user administers the data item with this id.
        /// </summary>
        public bool IsDatabaseAdminById(Guid dataId)
        {
            return Connection.OptionOperations.IsDatabaseAdminById(dataId);
        }

        public bool IsDatabaseAdminByData(JalrotorData data)
        {
            return Connection.OptionOperations.IsDatabaseAdminByData(data);
        }
        public JalrotorOptionGroup GetOptionGroupForResource(string resource)
        {
            // Compares the resource text with each group's resource string in order; the first
            // match wins. A null resource throws here, since Equals is called on it.
            if (resource.Equals(OptionResources.OptionGroupSecurity1))
            {
                return JalrotorOptionGroup.OptionGroupSecurity1;
            }
            if (resource.Equals(OptionResources.OptionGroupSecurity2))
            {
                return JalrotorOptionGroup.OptionGroupSecurity2;
            }
            if (resource.Equals(OptionResources.OptionGroupSecurity3))
            {
                return JalrotorOptionGroup.OptionGroupSecurity3;
            }
            if (resource.Equals(OptionResources.OptionGroupSecurity4))
            {
                return JalrotorOptionGroup.OptionGroupSecurity4;
            }
            if (resource.Equals(OptionResources.OptionGroupSecurity5))
            {
                return JalrotorOptionGroup.OptionGroupSecurity5;
            }
            if (resource.Equals(OptionResources.OptionGroupSystem))
            {
                return JalrotorOptionGroup.OptionGroupSystem;
            }
            if (resource.Equals(OptionResources.OptionGroupUserRights))
            {
                return JalrotorOptionGroup.OptionGroupUserRights;
            }

            // Any text that matches none of the resource strings falls back to the system group.
            return JalrotorOptionGroup.OptionGroupSystem;
        }

        /// <summary>
        /// Must run before any of the properties below or StartClearClipboardTimer is used, since
        /// they all go through _optionHandler.
        /// </summary>
        public override void InitializeHandlerLinks()
        {
            base.InitializeHandlerLinks();
            // Uses the OptionHandler registered for this session in HandlerManager; every property
            // below reads and writes through that handler and its cache.
            _optionHandler = HandlerManager.GetSession(SessionId).OptionHandler;
        }

        #region Properties

        //Clipboard Timer
        private Timer _clipboardTimer;
        /// <summary>
        /// Set only by InitializeHandlerLinks; null until then.
        /// </summary>
        private OptionHandler _optionHandler;

        /// <summary>
        /// Start the clipboard timer when clipboard clear is enabled
        /// </summary>
        public void StartClearClipboardTimer()
        {
            // Reads the user's clipboard clearing choice through the session's option handler; a
            // missing option or one of another type gives null.
            var option = _optionHandler.GetOption("ClipboardClearingTime", CurrentSession.User) as MtoOptionList;
            // A missing or unparsable selection falls back to sixty seconds.
            var time = EnumUtils<OptionListDefaults.ClipboardClearing>
                .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ClipboardClearing.After60Seconds);
            // Stops and drops any timer that is still running, so two timers never clear the
            // clipboard for the same start.
            CleanupTimer();
            // The Never choice leaves no timer running at all.
            if (time == OptionListDefaults.ClipboardClearing.Never)
            {
                return;
            }

            // The enum's underlying number is used as seconds and scaled to milliseconds; a member
            // whose value is 30 gives an interval of 30000 ms.
            _clipboardTimer = new Timer((int)time * 1000);            
            // The handler is detached again in CleanupTimer, so this subscription does not outlive
            // the timer.
            _clipboardTimer.Elapsed += ClipboardTimer_Elapsed;
            _clipboardTimer.Start();
        }

        private void ClipboardTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread pool thread, while the WPF Clipboard
            // must be used from the UI thread, so the clear is marshalled there.
            PsrBindableBase.RunOnUiThread(Clipboard.Clear);
            // Disposes the timer after the first tick, so the clipboard is cleared once per
            // StartClearClipboardTimer call.
            CleanupTimer();
        }
        /// <summary>
        /// Stops, unsubscribes, disposes and forgets the current timer; calling it with no timer is
        /// a no-op.
        /// </summary>
        private void CleanupTimer()
        {
            if (_clipboardTimer == null)
            {
                return;
            }
            _clipboardTimer.Stop();
            _clipboardTimer.Elapsed -= ClipboardTimer_Elapsed;
            _clipboardTimer.Dispose();
            _clipboardTimer = null;
        }


        /// <summary>
        /// Get the default web browser
        /// </summary>
        /// <returns></returns>
        public string DefaultWebBrowser => _optionHandler.GetOption("BrowserDefault", CurrentSession.User) is MtoOptionList browserOption ? browserOption.ValueSelectedItem : string.Empty;

        /// <summary>
        /// Get the top level container inherit rights
        /// </summary>
        public bool ContainerInheritRights
        {
            // A missing option means rights are inherited (true).
            get => (_optionHandler.GetOption("ContainerInheritRights", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? true;
            // Written as a boolean option in the system group for the current user's id;
            // UpdateOption clears the cached value first.
            set => _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "ContainerInheritRights", null, JalrotorOptionGroup.OptionGroupSystem,value, CurrentSession.User.Id);
        }
        /// <summary>
        /// Get the top level container overwrite rights
        /// </summary>
        public bool ContainerOverwriteRights
        {
            // A missing option means rights are not overwritten (false).
            get => (_optionHandler.GetOption("ContainerOverwriteRights", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? false;
            set => _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "ContainerOverwriteRights", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
        }
        /// <summary>
        /// Get the organisation unit module inherit rights
        /// </summary>
        public bool OrganisationUnitModuleInheritRights
        {
            // A missing option means no inheritance (false).
            get => (_optionHandler.GetOption("OrganisationUnitModuleInheritRights", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? false;
            set => _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "OrganisationUnitModuleInheritRights", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);

        }

        /// <summary>
        /// Gets the password quality
        /// </summary>
        public int PasswordQualityLevel1Percentage => (_optionHandler.GetOption("PasswordQualityLevel1", CurrentSession.User) as MtoOptionInteger)?.ValueInteger ?? 0;

        /// <summary>
        /// Gets the password quality
        /// </summary>
        public int PasswordQualityLevel2Percentage => (_optionHandler.GetOption("PasswordQualityLevel2", CurrentSession.User) as MtoOptionInteger)?.ValueInteger ?? 0;

        /// <summary>
        /// Get the application UI scale.
        /// </summary>
        /// <returns></returns>
        public double ApplicationUiScale
        {
            // Without a logged-in user no option is read and the scale is 1; a missing or
            // non-double option also gives 1.
            get =>
            CurrentSession.User == null
                ? 1d
                : (_optionHandler.GetOption("ApplicationUiScale", CurrentSession.User) as MtoOptionDouble)
                     ?.ValueDouble ?? 1d;
        }

        /// <summary>
        /// Gets the default value for the clipboard clearer
        /// </summary>
        public OptionListDefaults.ClipboardClearing ClipboardClearingTime
        {
            get
            {
                // Same lookup and sixty-second fallback that StartClearClipboardTimer uses, so
                // both see the same choice.
                var option = _optionHandler.GetOption("ClipboardClearingTime", CurrentSession.User) as MtoOptionList;
                var time = EnumUtils<OptionListDefaults.ClipboardClearing>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ClipboardClearing.After60Seconds);
                return time;
            }
        }

        /// <summary>
        /// Get the Dashboard show on start
        /// </summary>
        public bool DashboardShowOnApplicationStart => (_optionHandler.GetOption("DashboardShowOnApplicationStart", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Show rest on filter
        /// </summary>
        public bool DashboardShowRestOnFilter => (_optionHandler.GetOption("DashboardShowRestOnFilter", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;
        /// <summary>
        /// Apply the last filter automatically
        /// </summary>
        public bool ApplyLastFilterAutomatically => (_optionHandler.GetOption("ApplyLastFilterAutomatically", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;
        /// <summary>
        /// Show the module name in the dashboard tab
        /// </summary>
        public bool ShowModuleNameInDashboardTab => (_optionHandler.GetOption("ShowModuleNameInDashboardTab", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Get the application close copy option
        /// </summary>
        public bool ClipboardTerminateClear => (_optionHandler.GetOption("ClipboardTerminateClear", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Get the window minimize copy option
        /// </summary>
        public bool ClipboardMinimizeClear => (_optionHandler.GetOption("ClipboardMinimizeClear", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Get the close on save
        /// </summary>
        public bool CloseTabAfterSaving => (_optionHandler.GetOption("CloseTabAfterSaving", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Get the close on discard
        /// </summary>
        public bool CloseTabAfterDiscarding => (_optionHandler.GetOption("CloseTabAfterDiscarding", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Open the quick search in a new tab
        /// </summary>
        public bool OpenQuickSearchInNewTab => (_optionHandler.GetOption("OpenQuickSearchInNewTab", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Go into edit mode after the tab is opened
        /// </summary>
        public bool EditTabAfterOpening => (_optionHandler.GetOption("EditTabAfterOpening", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;


        /// <summary>
        /// Get the clipboard gallery actions
        /// </summary>
        public string ClipboardGalleryActions
        {
            get
            {
                // Reads the current user's string option; another option type becomes null.
                var actions = _optionHandler.GetOption("ClipboardGalleryActions", CurrentSession.User) as JalrotorOptionString;
                // Both null and empty values come back as an empty string, never null.
                return string.IsNullOrEmpty(actions?.ValueString)
                    ? string.Empty
                    : actions.ValueString;
            }
        }

        /// <summary>
        /// Get the quick start gallery actions
        /// </summary>
        public string QuickStartGalleryActions
        {
            get
            {
                var actions = _optionHandler.GetOption("QuickStartGalleryActions", CurrentSession.User) as JalrotorOptionString;
                // A missing option or null value gives an empty string.
                return actions?.ValueString ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the days how long records should be displayed as expired; RecordExpiredShowDays
        /// </summary>
        public int RecordExpiredShowDays
        {
            get
            {
                // Null when the option is missing or not an integer option.
                var days = (_optionHandler.GetOption("RecordExpiredShowDays", CurrentSession.User) as MtoOptionInteger)?.ValueInteger;
                if (days == null)
                {
                    return 0;
                }
                return days.Value;
            }
        }

        /// <summary>
        /// Sets or gets the password grid width
        /// </summary>
        public double PasswordListGridWidth
        {
            get
            {
                // Null when the option is missing or not a double option; that case is reported as
                // width 0.
                var items = (_optionHandler.GetOption("PasswordListGridWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (items == null)
                {
                    return 0d;
                }
                return (double)items;
            }
            set
            {
                // Zero and negative widths are ignored, so for example a collapsed column
                // reporting 0 does not overwrite the stored width.
                if (value <= 0.0d)
                {
                    return;
                }

                // Stored per user in the system group; the setter assumes a logged-in user,
                // because it reads CurrentSession.User.Id.
                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "PasswordListGridWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Sets or gets the document grid width
        /// </summary>
        public double DocumentListGridWidth
        {
            get
            {
                // Same rule as the password grid: a missing value reads as 0.
                var items = (_optionHandler.GetOption("DocumentListGridWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (items == null)
                {
                    return 0d;
                }
                return (double)items;
            }
            set
            {
                // Widths of 0 or below are dropped without a server call.
                if (value <= 0.0d)
                {
                    return;
                }

                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "DocumentListGridWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Sets or gets the organisation unit grid width
        /// </summary>
        public double OrganisationUnitListGridWidth
        {
            get
            {
                // A missing value reads as 0.
                var items = (_optionHandler.GetOption("OrganisationUnitListGridWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (items == null)
                {
                    return 0d;
                }
                return (double)items;
            }
            set
            {
                // Widths of 0 or below are dropped.
                if (value <= 0.0d)
                {
                    return;
                }

                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "OrganisationUnitListGridWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Sets or gets the role grid width
        /// </summary>
        public double RoleListGridWidth
        {
            get
            {
                // A missing value reads as 0.
                var items = (_optionHandler.GetOption("RoleListGridWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (items == null)
                {
                    return 0d;
                }
                return (double)items;
            }
            set
            {
                // Widths of 0 or below are dropped.
                if (value <= 0.0d)
                {
                    return;
                }

                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "RoleListGridWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Sets or gets the ressourceprofile grid width
        /// </summary>
        public double FormularListGridWidth
        {
            get
            {
                // A missing value reads as 0.
                var items = (_optionHandler.GetOption("FormularListGridWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (items == null)
                {
                    return 0d;
                }
                return (double)items;
            }
            set
            {
                // Widths of 0 or below are dropped.
                if (value <= 0.0d)
                {
                    return;
                }

                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "FormularListGridWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Sets or gets the application grid width
        /// </summary>
        public double ApplicationsListGridWidth
        {
            get
            {
                // A missing value reads as 0.
                var items = (_optionHandler.GetOption("ApplicationsListGridWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (items == null)
                {
                    return 0d;
                }
                return (double)items;
            }
            set
            {
                // Widths of 0 or below are dropped.
                if (value <= 0.0d)
                {
                    return;
                }

                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "ApplicationsListGridWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Gets the ui orientation for the password module
        /// </summary>
        public OptionListDefaults.ReadingAreaOrientation PasswordUiOrientation
        {
            get
            {
                // A missing or unparsable selection means the detail area sits at the bottom.
                var option = _optionHandler.GetOption("PasswordUiOrientation", CurrentSession.User) as MtoOptionList;
                var orientation = EnumUtils<OptionListDefaults.ReadingAreaOrientation>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom);
                return orientation;
            }
        }
        /// <summary>
        /// Gets the ui orientation for the organisation unit module
        /// </summary>
        public OptionListDefaults.ReadingAreaOrientation OrganisationUnitUiOrientation
        {
            get
            {
                // Reads the option named "OrganisationUiUnitOrientation"; the stored key must
                // match this spelling exactly.
                var option = _optionHandler.GetOption("OrganisationUiUnitOrientation", CurrentSession.User) as MtoOptionList;
                var orientation = EnumUtils<OptionListDefaults.ReadingAreaOrientation>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom);
                return orientation;
            }
        }
        /// <summary>
        /// Gets the ui orientation for the notification module
        /// </summary>
        public OptionListDefaults.ReadingAreaOrientation NotificationUiOrientation
        {
            get
            {
                // Falls back to the bottom detail layout like the other orientations.
                var option = _optionHandler.GetOption("NotificationUiOrientation", CurrentSession.User) as MtoOptionList;
                var orientation = EnumUtils<OptionListDefaults.ReadingAreaOrientation>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom);
                return orientation;
            }
        }

        /// <summary>
        /// Gets the ui orientation for the role module
        /// </summary>
        public OptionListDefaults.ReadingAreaOrientation RoleUiOrientation
        {
            get
            {
                // Falls back to the bottom detail layout.
                var option = _optionHandler.GetOption("RoleUiOrientation", CurrentSession.User) as MtoOptionList;
                var orientation = EnumUtils<OptionListDefaults.ReadingAreaOrientation>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom);
                return orientation;
            }
        }

        /// <summary>
        /// Gets the ui orientation for the formular module
        /// </summary>
        public OptionListDefaults.ReadingAreaOrientation FormularUiOrientation
        {
            get
            {
                // Falls back to the bottom detail layout.
                var option = _optionHandler.GetOption("FormularUiOrientation", CurrentSession.User) as MtoOptionList;
                var orientation = EnumUtils<OptionListDefaults.ReadingAreaOrientation>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom);
                return orientation;
            }
        }
        /// <summary>
        /// Gets the ui orientation for the document module
        /// </summary>
        public OptionListDefaults.ReadingAreaOrientation DocumentUiOrientation
        {
            get
            {
                // Falls back to the bottom detail layout.
                var option = _optionHandler.GetOption("DocumentUiOrientation", CurrentSession.User) as MtoOptionList;
                var orientation = EnumUtils<OptionListDefaults.ReadingAreaOrientation>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom);
                return orientation;
            }
        }
        /// <summary>
        /// Clear the user entry fields after data creation
        /// </summary>
        public bool ClearUserInputFieldAfterAdd
        {
            get => (_optionHandler.GetOption("ClearUserInputFieldAfterAdd", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? false;
            // Unlike most settings here, this one is written into security group 1 rather than the
            // system group.
            set => _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "ClearUserInputFieldAfterAdd", null, JalrotorOptionGroup.OptionGroupSecurity1,value, CurrentSession.User.Id);
        }

        /// <summary>
        /// Enable to directly add a new item within the data search view filter
        /// </summary>
        public bool DataSearchSequentialAddMode
        {
            get => (_optionHandler.GetOption("DataSearchSequentialAddMode", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? false;
            // Also written into security group 1.
            set => _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "DataSearchSequentialAddMode", null, JalrotorOptionGroup.OptionGroupSecurity1, value, CurrentSession.User.Id);
        }

        /// <summary>
        /// Show the quickview and the attribute secret value in passwords
        /// </summary>
        public bool QuickViewShowPasswordValue
        {
            // A missing option means the value is shown (true).
            get => ((_optionHandler.GetOption("QuickViewShowPasswordValue", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? true);
            // Written into security group 1.
            set => _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "QuickViewShowPasswordValue", null, JalrotorOptionGroup.OptionGroupSecurity1,value, CurrentSession.User.Id);
        }


        /// <summary>
        /// Gets or sets the filter panel width
        /// </summary>
        public double FilterPanelWidth
        {
            get
            {
                var width = (_optionHandler.GetOption("FilterPanelWidth", CurrentSession.User) as MtoOptionDouble)?.ValueDouble;
                if (width == null)
                {
                    // With no stored width the panel opens 280 wide, not 0 like the grid widths.
                    return 280.0;
                }
                return (double)width;
            }
            set
            {
                // Widths of 0 or below are dropped.
                if (value <= 0.0d)
                {
                    return;
                }

                _optionHandler.UpdateOption(typeof(MtoOptionDouble), "FilterPanelWidth", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }

        /// <summary>
        /// Gets or sets passwordlist grid columns
        /// </summary>
        public List<GridColumnOptions> PasswordListGridColumns
        {
            // Column layout read back from JSON through GetObjectOption; null when nothing is
            // stored.
            get => (_optionHandler.GetObjectOption<List<GridColumnOptions>>("PasswordListGridColumns", CurrentSession.User));
            set
            {
                // Skips the write without a user, and for a null or empty list, so an empty layout
                // never replaces a stored one.
                if (CurrentSession.User == null || value == null || value.Count == 0)
                {
                    return;
                }
                // Serialized to JSON and stored as a string option in the system group for the
                // current user.
                _optionHandler.UpdateOptionObject("PasswordListGridColumns", null, value,
                    CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Gets or sets Documentlist grid columns
        /// </summary>
        public List<GridColumnOptions> DocumentListGridColumns
        {
            get => (_optionHandler.GetObjectOption<List<GridColumnOptions>>("DocumentListGridColumns", CurrentSession.User));
            set
            {
                // Same guard as the password grid columns.
                if (CurrentSession.User == null || value == null || value.Count == 0)
                {
                    return;
                }
                _optionHandler.UpdateOptionObject("DocumentListGridColumns", null, value,
                    CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Gets or sets FormularListGridColumns
        /// </summary>
        public List<GridColumnOptions> FormularListGridColumns
        {
            get => (_optionHandler.GetObjectOption<List<GridColumnOptions>>("FormularListGridColumns", CurrentSession.User));
            set
            {
                // Same guard: no user, null or empty list means no write.
                if (CurrentSession.User == null || value == null || value.Count == 0)
                {
                    return;
                }
                _optionHandler.UpdateOptionObject("FormularListGridColumns", null, value,
                    CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Gets or sets ApplicationListGridColumns
        /// </summary>
        public List<GridColumnOptions> ApplicationsListGridColumns
        {
            get => (_optionHandler.GetObjectOption<List<GridColumnOptions>>("ApplicationsListGridColumns", CurrentSession.User));
            set
            {
                // Same guard: no user, null or empty list means no write.
                if (CurrentSession.User == null || value == null || value.Count == 0)
                {
                    return;
                }
                _optionHandler.UpdateOptionObject("ApplicationsListGridColumns", null, value,
                    CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Get the days to check for current data
        /// </summary>
        public int? OfflineModeSyncTimespan => (_optionHandler.GetOption("OfflineModeSyncTimespan", CurrentSession.User) as MtoOptionInteger)?.ValueInteger != 0 ?
            (_optionHandler.GetOption("OfflineModeSyncTimespan", CurrentSession.User) as MtoOptionInteger)?.ValueInteger : null;
        /// <summary>
        /// Gets or sets RoleListGridColumns
        /// </summary>
        public List<GridColumnOptions> RoleListGridColumns
        {
            // Null when nothing is stored or the stored text is "null".
            get => (_optionHandler.GetObjectOption<List<GridColumnOptions>>("RoleListGridColumns", CurrentSession.User));
            set
            {
                // Same guard: no user, null or empty list means no write.
                if (CurrentSession.User == null || value == null || value.Count == 0)
                {
                    return;
                }
                _optionHandler.UpdateOptionObject("RoleListGridColumns", null, value,
                    CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// Default value to set in the Profile image size
        /// </summary>
        public double ReadingAreaProfileImageSize
        {
            get
            {
                // Parsed without an explicit fallback, so any result other than the three sizes
                // goes to the default branch below.
                var readingAreaProfileImageSize = EnumUtils<OptionListDefaults.ReadingAreaProfileImage>
                    .ParseEnum((_optionHandler.GetOption("ReadingAreaProfileImageSize", CurrentSession.User) as MtoOptionList)?.ValueSelectedItem);
                // Maps the user's choice to the pixel sizes defined by the constants at the top:
                // small 32, medium 48, large 64.
                switch (readingAreaProfileImageSize)
                {
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeSmall:
                            return DefaultReadingAreaProfileImageSizeSmall;
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium:
                        return DefaultReadingAreaProfileImageSizeMedium;
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeLarge:
                        return DefaultReadingAreaProfileImageSizeLarge;
                    // Anything else is treated as medium, which gives 48.
                    default:
                        return DefaultReadingAreaProfileImageSizeMedium;
                }
            }
        }

        public double ReadingAreaMinHeight
        {
            get
            {
                // Same parse as ReadingAreaProfileImageSize, so this height follows the image size
                // choice.
                var readingAreaProfileImageSize = EnumUtils<OptionListDefaults.ReadingAreaProfileImage>
                    .ParseEnum((_optionHandler.GetOption("ReadingAreaProfileImageSize", CurrentSession.User) as MtoOptionList)?.ValueSelectedItem);
                // Small gives 34, medium 38, large 54; anything else gives 38, matching medium.
                switch (readingAreaProfileImageSize)
                {
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeSmall:
                        return 34;
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium:
                        return 38;
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeLarge:
                        return 54;
                    default:
                        return 38;
                }
            }
        }

        public double ReadingAreaHeaderSize
        {
            get
            {
                // Same parse again; the header height follows the image size choice.
                var readingAreaProfileImageSize = EnumUtils<OptionListDefaults.ReadingAreaProfileImage>
                    .ParseEnum((_optionHandler.GetOption("ReadingAreaProfileImageSize", CurrentSession.User) as MtoOptionList)?.ValueSelectedItem);
                // Small gives 42, medium 58, large 74; anything else gives 58, matching medium.
                switch (readingAreaProfileImageSize)
                {
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeSmall:
                        return 42;
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium:
                        return 58;
                    case OptionListDefaults.ReadingAreaProfileImage.ReadingAreaProfileImageSizeLarge:
                        return 74;
                    default:
                        return 58;
                }
            }
        }

        /// <summary>
        /// Gets or sets PasswordModuleLastDocuments
        /// </summary>
        public List<DocumentOption> PasswordModuleLastDocuments
        {
            // Recent documents list read back from JSON; null when nothing is stored.
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("PasswordModuleLastDocuments", CurrentSession.User));
            set
            {
                // Only a missing user blocks the write; a null list is still stored, as the JSON
                // text "null", which GetObjectOption reads back as null.
                if (CurrentSession.User != null)
                {
                    // Stored as JSON in the system group under the current user's id.
                    _optionHandler.UpdateOptionObject("PasswordModuleLastDocuments", null, value,
                            CurrentSession.User.Id);

                }
            }
        }
        /// <summary>
        /// Gets or sets DocumentModuleLastDocuments
        /// </summary>
        public List<DocumentOption> DocumentModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("DocumentModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user; null lists are stored as "null".
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("DocumentModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }
        /// <summary>
        /// Gets or sets LogbookModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> LogbookModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("LogbookModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("LogbookModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }
        /// <summary>
        /// Gets or sets NotificationModuleLastDocuments  
        /// </summary>
        public List<DocumentOption> NotificationModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("NotificationModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("NotificationModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }
        /// <summary>
        /// Gets or sets OrganisationUnitModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> OrganisationUnitModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("OrganisationUnitModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("OrganisationUnitModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }
        /// <summary>
        /// Gets or sets RoleModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> RoleModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("RoleModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("RoleModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }
        /// <summary>
        /// Gets or sets FormularModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> FormularModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("FormularModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("FormularModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }

        /// <summary>
        /// Gets or sets ApplicationModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> ApplicationModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("ApplicationModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("ApplicationModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }
        /// <summary>
        /// Gets or sets PasswordResetModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> PasswordResetModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("PasswordResetModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("PasswordResetModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }

        /// <summary>
        /// Gets or sets DiscoveryServiceModuleLastDocuments 
        /// </summary>
        public List<DocumentOption> DiscoveryServiceModuleLastDocuments
        {
            get => (_optionHandler.GetObjectOption<List<DocumentOption>>("DiscoveryServiceModuleLastDocuments", CurrentSession.User));
            set
            {
                // Writes only with a logged-in user.
                if (CurrentSession.User != null)
                {
                    _optionHandler.UpdateOptionObject("DiscoveryServiceModuleLastDocuments", null, value,
                            CurrentSession.User.Id);
                }
            }
        }

        /// <summary>
        /// Gets the last module
        /// </summary>
        public string LastModule
        {
            get
            {
                // Reads the name of the last opened module from the current user's string option.
                var lastModule = _optionHandler.GetOption("LastModule", CurrentSession.User) as JalrotorOptionString;
                // Null and empty both come back as an empty string.
                return string.IsNullOrEmpty(lastModule?.ValueString)
                    ? string.Empty
                    : lastModule.ValueString;
            }
            set
            {
                // Blank names and calls without a user are ignored, so the stored module is not
                // cleared by an empty value.
                if (string.IsNullOrWhiteSpace(value) || CurrentSession.User == null)
                {
                    return;
                }
                // Stored as a plain string, not JSON, unlike the object options above.
                _optionHandler.UpdateOption(typeof(JalrotorOptionString), "LastModule", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }

        /// <summary>
        /// Gets or sets ActiveDirectorySyncAfterImport 
        /// </summary>
        public bool? ActiveDirectorySyncAfterImport
        {
            // Null when the option is missing, so callers can tell "not set" apart from false.
            get => (_optionHandler.GetOption("ActiveDirectorySyncAfterImport", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean;
            set
            {
                // Without a user there is no id to store the value under.
                if (CurrentSession.User == null)
                {
                    return;
                }
                // A null value is passed on as is and is bound at runtime like any other value.
                _optionHandler.UpdateOption(typeof(MtoOptionBoolean), "ActiveDirectorySyncAfterImport", null, JalrotorOptionGroup.OptionGroupSystem, value, CurrentSession.User.Id);
            }
        }
        /// <summary>
        /// tab header width
        /// </summary>
        public double TabHeaderWidth
        {
            get
            {
                // A missing or unparsable selection means automatic width.
                var option = _optionHandler.GetOption("TabHeaderWidth", CurrentSession.User) as MtoOptionList;
                var selection = EnumUtils<OptionListDefaults.TabHeaderWidthItem>
                    .ParseEnum(option?.ValueSelectedItem, OptionListDefaults.TabHeaderWidthItem.TabHeaderWidthItemAutomatic);
                // Automatic gives 0, small 75, medium 115, large 170.
                switch (selection)
                {
                    case OptionListDefaults.TabHeaderWidthItem.TabHeaderWidthItemAutomatic:
                        return 0d;
                    case OptionListDefaults.TabHeaderWidthItem.TabHeaderWidthItemSmall:
                        return 75d;
                    case OptionListDefaults.TabHeaderWidthItem.TabHeaderWidthItemMedium:
                        return 115d;
                    case OptionListDefaults.TabHeaderWidthItem.TabHeaderWidthItemLarge:
                        return 170d;
                }
                // Reached only for a selection outside the four listed cases; treated like
                // automatic.
                return 0d;
            }
        }

        /// <summary>
        /// remember the resource generator configuration
        /// </summary>
        public string LastGeneratorConfiguration
        {
            // The string is stored through the JSON path, so it reads back through deserialization
            // and a stored "null" becomes null.
            get => _optionHandler.GetObjectOption<string>("LastGeneratorConfiguration", CurrentSession.User);
            // A JSON serializer writes a string as quoted text, so the stored value is the quoted
            // form of the configuration string.
            set => _optionHandler.UpdateOptionObject("LastGeneratorConfiguration", null, value, CurrentSession.User.Id);
        }

        /// <summary>
        /// remember the offline viewer export configuration
        /// </summary>
        public string LastOfflineViewerExportConfiguration
        {
            // Read and written through the JSON path, like LastGeneratorConfiguration.
            get => _optionHandler.GetObjectOption<string>("LastOfflineViewerExportConfiguration", CurrentSession.User);
            set => _optionHandler.UpdateOptionObject("LastOfflineViewerExportConfiguration", null, value, CurrentSession.User.Id);
        }

        /// <summary>
        /// enable the SSO animation
        /// </summary>
        public bool EnableSsoAnimation => (_optionHandler.GetOption("EnableSsoAnimation", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean == true;

        /// <summary>
        /// Only show valid certificate for multifactor authentication
        /// </summary>
        public bool OnlyShowPkiValidCertificates => (_optionHandler.GetOption("MultiFactorAuthPkiAllowOnlyValidCertificates", CurrentSession.User) as MtoOptionBoolean)
            ?.ValueBoolean == true;

        /// <summary>
        /// Get the max document upload size.
        /// </summary>
        public int MaxDocumentSizeMb => (int?)(_optionHandler.GetOption("MaxDocumentSizeMb", CurrentSession.User) as MtoOptionIntegerExt)?.ValueInteger ?? 20;

        /// <summary>
        /// Get a list of the allowed document types
        /// </summary>
        public string AllowedDocumentTypes => (_optionHandler.GetOption("AllowedDocumentTypes", CurrentSession.User) as JalrotorOptionString)?.ValueString ?? string.Empty;

        /// <summary>
        /// Mark a notification as read when it opens in the reading area
        /// </summary>
        public bool MarkNotificationAsReadOnOpen => (bool?)(_optionHandler.GetOption("MarkNotificationAsReadOnOpen", CurrentSession.User) as MtoOptionBoolean)
            ?.ValueBoolean == true;

        /// <summary>
        /// Gets the initial record count which will be loaded
        /// </summary>
        public int InitialLoadedRecordCount => (int?)(_optionHandler.GetOption("InitialLoadedRecordCount", CurrentSession.User) as MtoOptionIntegerExt)?.ValueInteger ?? 100;

        /// <summary>
        /// Gets the record count wich will be displayed when a user clicks on all or shift all
        /// </summary>
        public int RecordCountWhenDisplayAll => (int?)(_optionHandler.GetOption("RecordCountWhenDisplayAll", CurrentSession.User) as MtoOptionIntegerExt)?.ValueInteger ?? 1000;
        
        /// <summary>
        /// Get if the record count should be fetched.
        /// </summary>
        public bool ShowCompleteRecordsCount => (_optionHandler.GetOption("ShowCompleteRecordsCount", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? true;
        /// <summary>
        /// Get if the notifications should be refreshed in realtime
        /// </summary>
        public bool RealtimeRefreshNotifications => (_optionHandler.GetOption("RealtimeRefreshNotifications", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? true;
        /// <summary>
        /// Gets weather the client can search for an update
        /// </summary>
        public bool CanSearchForUpdate => (_optionHandler.GetOption("CanSearchForUpdate", CurrentSession.User) as MtoOptionBoolean)?.ValueBoolean ?? true;
        /// <summary>
        /// The forced option if a reason should be entered into an access request
        /// </summary>
        public bool EnableRequestDataRightReason => _optionHandler.GetBoolOption("EnableRequestDataRightReason");
        /// <summary>
        /// The font size to use in print mode
        /// </summary>
        public int PrintFontSize => (int?)(_optionHandler.GetOption("PrintFontSize", CurrentSession.User) as MtoOptionIntegerExt)?.ValueInteger ?? 8;
        #endregion Properties

    }
}
