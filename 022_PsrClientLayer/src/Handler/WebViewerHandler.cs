using JalrotorExceptionLib;
using PsrMaintenanceServiceLayer;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Starts the web viewer export as a background task and later fetches the result by the task's
    /// token identity.
    /// </summary>
    internal class WebViewerHandler : HandlerBase
    {
        public WebViewerHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        /// <summary>
        ///     Export an Webviewer
        /// </summary>
        /// <param name="autoLogoutSeconds">Time to logout in seconds</param>
        /// <param name="tokenIdentity">Id of the running Background task</param>
        public void StartWebViewerExport(ListFilter filter, int autoLogoutSeconds, int tokenIdentity, bool isOldExport, int displayedDataCount, byte[] encryptedOrganisationUnitPrivateKey = null, byte[] encryptedPassword = null)
        {
            // The organisation unit key and the password are optional encrypted byte arrays that
            // are forwarded as given. Null is passed through when they are not supplied.
            Connection.WebViewerOperations.StartWebViewerExport(filter, autoLogoutSeconds, tokenIdentity, isOldExport, displayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword);
        }

        /// <summary>
        ///     Returns the full Webviewer
        /// </summary>
        /// <param name="tokenIdentity">Id of the running Backgroung task</param>
        /// <returns>Webviewer</returns>
        public string GetFullWebViewer(int tokenIdentity)
        {
            // Call this after the export started with the same token. The returned string is
            // whatever the service produced for that token.
            return Connection.WebViewerOperations.GetFullWebViewer(tokenIdentity);
        }
    }
}
