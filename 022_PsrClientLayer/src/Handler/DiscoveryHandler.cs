/*
 * Forwards account-discovery requests for one session to the server: listing discovered sources
 * and containers, running discovery, creating data from a reset configuration and reading its
 * result by token, and deleting discovered containers. The Active Directory connection test is the
 * only call that changes its input, encrypting the password with the server's RSA public key
 * before it is sent.
 */
using System;
using System.Collections.Generic;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;
using TorsaRo;
using TorsaRo.RSA;

namespace PsrClientLayer.Handler
{
    internal class DiscoveryHandler : HandlerBase
    {
        public DiscoveryHandler(SessionId sessionId, Connection connection) : 
            base(sessionId, connection)
        { 
        }

        public List<JalrotorDiscoveredAccountSource> GetDiscoveredAccountSources(ListFilter filter = null)
        {
            return Connection.DiscoveryOperations.GetDiscoveredAccountSources(filter);
        }
        
        public DiscoveredResultSet RunDiscovery(DiscoveryStartArguments args)
        {
            return Connection.DiscoveryOperations.RunDiscovery(args);
        }

        public ListFilter GetDiscoveryListFilter(bool defaultFilter)
        {
            return Connection.DiscoveryOperations.GetDiscoveryListFilter(defaultFilter);
        }

        /// <summary>
        /// Two overloads fetch containers with their connected data, either by explicit ids,
        /// optionally narrowed to a task, or by a list filter.
        /// </summary>
        public Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedData(List<Guid> discoveredIds, Guid? taskId = null)
        {
            return Connection.DiscoveryOperations.GetDiscoveredContainersAndConnectedData(discoveredIds, taskId);
        }

        public Dictionary<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> GetDiscoveredContainersAndConnectedData(ListFilter filter)
        {
            return Connection.DiscoveryOperations.GetDiscoveredContainersAndConnectedDataByFilter(filter);
        }

        public void CreateDataFromResetConfig(ResetConfig config, int tokenIdentity)
        {
            Connection.DiscoveryOperations.CreateDataFromResetConfig(config, tokenIdentity);
        }

        public ResetCreationResult GetResetCreationResult(int tokenIdentity)
        {
            return Connection.DiscoveryOperations.GetResetCreationResult(tokenIdentity);
        }

        public void DeleteDiscoveredContainers(List<Guid> discoveredContainerIds)
        {
            Connection.DiscoveryOperations.DeleteDiscoveredContainers(discoveredContainerIds);
        }

        public bool TestActiveDirectoryConnection(string domainName, string userName, byte[] userPassword)
        {
            userPassword = EncryptUserPassword(userPassword);
            return Connection.DiscoveryOperations.TestActiveDirectoryConnection(domainName, userName, userPassword);
        }

        /// <summary>
        /// A null password passes through as null. The key comes from the session's right handler;
        /// without a key an exception stops the test before any server call.
        /// </summary>
        private byte[] EncryptUserPassword(byte[] userPassword)
        {
            if (userPassword == null)
            {
                return null;
            }

            var serverKey = HandlerManager.GetSession(this.SessionId).RightHandler.GetServerPublicKey();

            if (serverKey == null)
            {
                throw new Exception("AddActiveDirectoryProfile: No Server Key.");
            }

            // Only the public key is set, so the bytes can be encrypted here but decrypted only by
            // the holder of the matching private key.
            var rsa = new JalrotorRsa {PublicKey = serverKey};

            return JalrotorEncryption.EncryptWithPublicKey(rsa, userPassword);
        }
    }
}
