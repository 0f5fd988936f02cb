/*
 * Handles server keys and their PKCS#11 settings through one shared Connection: each method wraps
 * the service call of the same name in a lambda and hands it to PsrServiceOperation, which yields
 * any result.
 */
using System;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class ServerKeyOperations
    {
        private readonly Connection _connection;

        public ServerKeyOperations(Connection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// When keyType is omitted, null is forwarded, and the service chooses the key type.
        /// </summary>
        public JalrotorServerKey CreateServerKey(string keyName, ServerKeyType? keyType = null)
        {
            return _connection.PsrServiceOperation(x => x.CreateServerKey(keyName, keyType));
        }

        public void DeleteServerKey(Guid keyId)
        {
            _connection.PsrServiceOperation(x => x.DeleteServerKey(keyId));
        }
        public ServerKeyPkcs11Settings GetPkcs11Settings()
        {
            return _connection.PsrServiceOperation(x => x.GetPkcs11Settings());
        }

        public void SetPkcs11Settings(ServerKeyPkcs11Settings settings)
        {
            _connection.PsrServiceOperation(x=>x.SetPkcs11Settings(settings));
        }

        /// <summary>
        /// The byte array is returned exactly as PsrServiceOperation yields it; no parsing or
        /// conversion happens here.
        /// </summary>
        public byte[] GetServerPublicKey()
        {
            return _connection.PsrServiceOperation(x => x.GetServerPublicKey());
        }

        public JalrotorServerKey GetServerKey(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetServerKey(id));
        }
    }
}
