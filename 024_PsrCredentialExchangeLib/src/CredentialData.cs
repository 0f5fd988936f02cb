/*
 * Carries what one process hands another to log a user in: session id and key, user keys and auth
 * options, the signed user hash, server public key, database, host and user private key. It is the
 * payload of LoginWithCredentialData calls.
 */
using System;
using MiriTra;
using PsrClientLib;

namespace PsrCredentialExchangeLib
{
    public class CredentialData
    {
        public string SessionId { get; set; }
        public string SessionKey { get; set; }
        public SerializeableUserKeys UserKey { get; set; }
        public AuthOptionList AuthOptionList { get; set; }
        public string ClientType { get; set; }
        public Guid ClientInstanceId { get; set; }
        public string UserName { get; set; }
        public byte[] UserHash { get; set; }
        public byte[] UserHashSigned { get; set; }
        public byte[] ServerPublicKey { get; set; }
        public string DatabaseName { get; set; }
        public string HostIp { get; set; }
        public byte[] UserPrivateKey { get; set; }
    }
}
