using System;
using System.ServiceModel;
using System.Xml;

namespace PsrServiceHelperLib
{
    /// <summary>
    /// Bindings and endpoint addresses of the server services (net.tcp) and the licence services (https).
    /// </summary>
    public static class ServiceClientHelper
    {
        /// <summary>
        /// Binding settings kept in the client settings.
        /// </summary>
        public class DefaultBindingSettingsConfig
        {
        }

        /// <summary>
        /// net.tcp binding. With transport security the server certificate secures the channel; with user
        /// credentials the user name (JSON of ServiceUserInfo) and the session key or password go in the message.
        /// </summary>
        public static NetTcpBinding CreateServiceBinding(bool withUserCredentials, bool withTransportSecurity)
        {
            var securityMode = !withTransportSecurity ? SecurityMode.None
                : withUserCredentials ? SecurityMode.TransportWithMessageCredential : SecurityMode.Transport;

            var binding = new NetTcpBinding(securityMode)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };

            if (withTransportSecurity)
            {
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            }

            if (withUserCredentials && withTransportSecurity)
            {
                binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            }

            return binding;
        }

        /// <summary>
        /// https binding of the licence services, through the given web proxy unless the Windows proxy is used.
        /// </summary>
        public static BasicHttpBinding CreateServiceHttpsBinding(bool withUserCredentials, ProxyArgs proxy)
        {
            var binding = new BasicHttpBinding(withUserCredentials
                ? BasicHttpSecurityMode.TransportWithMessageCredential
                : BasicHttpSecurityMode.Transport)
            {
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };

            if (withUserCredentials)
            {
                binding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
            }

            if (proxy != null && !proxy.UseWindowsProxy && !string.IsNullOrWhiteSpace(proxy.ProxyAddress))
            {
                binding.UseDefaultWebProxy = false;
                binding.ProxyAddress = new Uri(proxy.ProxyAddress);
                if (!string.IsNullOrWhiteSpace(proxy.ProxyIdentity))
                {
                    binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
                }
            }

            return binding;
        }

        /// <summary>
        /// The host is put into the address template ("net.tcp://{0}:11011/psrService/"). With the mode
        /// IpAndOrDnsName the server certificate must be issued to the expected name, or to the host.
        /// </summary>
        public static EndpointAddress CreateServiceAddress(string hostOrIp, string addressTemplate,
            ClientSideCertificateValidation certificateValidation)
        {
            var uri = new Uri(string.Format(addressTemplate, hostOrIp));

            if (certificateValidation?.ServerCertificateCheckMode == ClientSideCertificateValidation.Modes.IpAndOrDnsName)
            {
                var dnsName = string.IsNullOrWhiteSpace(certificateValidation.ServerCertificateCName)
                    ? hostOrIp
                    : certificateValidation.ServerCertificateCName;
                return new EndpointAddress(uri, EndpointIdentity.CreateDnsIdentity(dnsName));
            }

            return new EndpointAddress(uri);
        }
    }
}
