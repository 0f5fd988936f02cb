using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// class to load options on runtime
    /// </summary>
    public class LazyLoadingOptionList : IDisposable
    {
        /// <summary>
        /// A null value means not loaded yet or dropped after a change; GetOption then loads it
        /// from the server.
        /// </summary>
        private readonly Dictionary<string, JalrotorOption> _options;

        private readonly SessionId _sessionId;

        /// <summary>
        /// private lock object, for single option access at once
        /// </summary>
        private readonly Dictionary<string, object> _optionLocks;

        /// <summary>
        /// constructor with options
        /// </summary>
        /// <param name="optionnames">optionnames</param>
        public LazyLoadingOptionList(List<string> optionnames, SessionId sessionId)
        {
            // One lock object per option name, so loading one option does not block access to
            // another.
            _optionLocks = new Dictionary<string, object>();
            _sessionId = sessionId;

            _options = new Dictionary<string, JalrotorOption>();

            foreach (var optionname in optionnames)
            {
                // The name set is fixed here; a duplicate name throws in Add, and an unknown name
                // in GetOption throws KeyNotFoundException.
                _options.Add(optionname, null);

                _optionLocks.Add(optionname, new object());
            }
        }

        /// <summary>
        /// remove option from save list if it changes
        /// </summary>
        /// <param name="optionName">name of option that changes</param>
        private void OnOptionChanged(string optionName)
        {
            // Changes for names not in this list are ignored.
            if (_options.ContainsKey(optionName))
            {
                lock (_optionLocks[optionName])
                {
                    _options[optionName] = null;
                }
            }
        }

        /// <summary>
        /// load option from server if it exists
        /// </summary>
        /// <param name="optionName">option name</param>
        /// <param name="forceReload">if it is true, it will reload option from server</param>
        /// <returns>returns loaded option</returns>
        private JalrotorOption LoadOption(string optionName, bool forceReload)
        {
            return HandlerManager.GetSession(_sessionId).OptionHandler.GetOption(optionName, CurrentSession.User, false, forceReload);
        }

        /// <summary>
        /// load all options list
        /// synchronus
        /// </summary>
        public void Load()
        {
            // Copies the keys first, because writing a value while enumerating the dictionary keys
            // would invalidate the enumerator.
            var options = _options.Keys.ToList();

            foreach (string optionName in options)
            {
                lock (_optionLocks[optionName])
                {
                    try
                    {
                        // Uses the cached server value; a failed load leaves the entry null so
                        // GetOption retries later.
                        _options[optionName] = LoadOption(optionName, false);
                    }
                    catch (Exception ex)
                    {
                        // nothing to do if option loading is not successful
                    }
                }
            }
        }

        /// <summary>
        /// load all specified options
        /// asynchronus
        /// </summary>
        public void LoadAsync()
        {
           // Fire and forget; errors per option are swallowed inside Load.
           Task.Run(()=> { Load(); });
        }

        /// <summary>
        /// return requested option
        /// synchronus
        /// </summary>
        /// <typeparam name="T">specify option type</typeparam>
        /// <param name="optionName">option name</param>
        /// <returns>returns specified option</returns>
        public T GetOption<T>(string optionName) where T : JalrotorOption
        {
            // Holding the option lock keeps a running Load from loading the same option twice.
            lock (_optionLocks[optionName])
            {
                if (_options[optionName] == null)
                {
                    // Loads on demand with a forced reload, since a null entry means there is no
                    // valid cached value.
                    var option = LoadOption(optionName, true);
                    _options[optionName] = option;
                }

                // Throws InvalidCastException if the stored option is not of type T.
                return (T)_options[optionName];
            }
        }

        public bool GetBoolOption(string optionName)
        {
            var option = GetOption<MtoOptionBoolean>(optionName);
            // Missing or unloadable options count as false.
            return option?.ValueBoolean ?? false;
        }

        public void Dispose()
        {
        }
    }
}
