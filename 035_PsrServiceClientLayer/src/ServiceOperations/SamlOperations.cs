/*
 * Reads and sets whether SAML is active and fetches SAML information, forwarding each call to the
 * service through the shared connection's PsrServiceOperation.
 */
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class SamlOperations
    {
        private readonly Service.Connection _connection;

        public SamlOperations(Service.Connection connection)
        {
            _connection = connection;
        }
        public bool GetSamlActivationState()
        {
            return _connection.PsrServiceOperation(x => x.GetSamlActivationState());
        }

        /// <summary>
        /// The flag is forwarded as given, without first comparing it to the current state.
        /// </summary>
        public void SetSamlActivationState(bool active)
        {
            _connection.PsrServiceOperation(x => x.SetSamlActivationState(active));
        }

        public GetSamlInfosResponse GetSamlInfos()
        {
            return _connection.PsrServiceOperation(x => x.GetSamlInfos());
        }
    }
}
