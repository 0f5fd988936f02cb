/*
 * Starts a web viewer export and fetches the full web viewer from the service through one
 * Connection, with each call wrapped in a lambda passed to PsrServiceOperation.
 */
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class WebViewerOperations
    {
        private readonly Connection _connection;

        public WebViewerOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// When omitted, isOldExport is false, displayedDataCount is 20 and the key and password
        /// bytes are null; whatever StartWebViewerExportAsync yields is not returned to the caller.
        /// </summary>
        public void StartWebViewerExport(ListFilter filter, Int32 autoLogoutSeconds, Int32 tokenIdentity, bool isOldExport = false, Int32 displayedDataCount = 20, byte[] encryptedOrganisationUnitPrivateKey = null, byte[] encryptedPassword = null)
        {
            _connection.PsrServiceOperation(x => x.StartWebViewerExportAsync(filter, autoLogoutSeconds, tokenIdentity, isOldExport, displayedDataCount, encryptedOrganisationUnitPrivateKey, encryptedPassword));
        }

        public string GetFullWebViewer(Int32 tokenIdentity)
        {
            return _connection.PsrServiceOperation(x => x.GetFullWebViewer(tokenIdentity));
        }
    }
}
