/*
 * Lets a view turn the session's server callbacks on and off by delegating to its
 * ServerCallbackHandler.
 */
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class ApplicationSettingsModel : PsrModelBase
    {
        #region ...
        /// <summary>
        /// Register for Application-Callback
        /// </summary>
        public void RegisterServerCallback()
        {
            Session.ServerCallbackHandler.RegisterServerCallback();
        }

        /// <summary>
        /// Unregister for Application-Callback
        /// </summary>
        public void UnregisterServerCallback()
        {
            Session.ServerCallbackHandler.UnregisterServerCallback();
        }

        /// <summary>
        /// Holds nothing of its own, so there is nothing to release.
        /// </summary>
        protected override void DisposeModel()
        {
        }
        #endregion
    }
}
