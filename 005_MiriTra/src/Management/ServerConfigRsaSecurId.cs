/*
 * Holds five connection settings as a serializable AuthServerConfig subclass: a command tunnel URL
 * with its user and password, plus an admin user and its password.
 */
using System.Runtime.Serialization;

namespace MiriTra.Management {
    [DataContract]
    public class ServerConfigRsaSecurId : AuthServerConfig {
        /// <summary>
        /// Each setting is a serialized private readonly field exposed only through a getter, so
        /// its value comes from the constructor or from deserialization and cannot be changed
        /// afterward.
        /// </summary>
        [DataMember]
        private readonly string _cmdTunnelUrl;
        public string CmdTunnelUrl {
            get => _cmdTunnelUrl;
        }

        [DataMember]
        private readonly string _cmdTunnelUser;
        public string CmdTunnelUser {
            get => _cmdTunnelUser;
        }

        [DataMember]
        private readonly string _cmdTunnelPass;
        public string CmdTunnelPass {
            get => _cmdTunnelPass;
        }

        [DataMember]
        private readonly string _authManAdminUser;
        public string AuthManAdminUser {
            get => _authManAdminUser;
        }

        [DataMember]
        private readonly string _authManAdminUserPass;
        public string AuthManAdminUserPass {
            get => _authManAdminUserPass;
        }

        /// <summary>
        /// Stores the five arguments exactly as given without checking them, so null or empty
        /// strings pass straight through to the getters.
        /// </summary>
        public ServerConfigRsaSecurId(string cmdTunnelUrl, string cmdTunnelUser, string cmdTunnelPass, string authManAdminUser, string authManAdminUserPass) {
            _cmdTunnelUrl = cmdTunnelUrl;
            _cmdTunnelUser = cmdTunnelUser;
            _cmdTunnelPass = cmdTunnelPass;
            _authManAdminUser = authManAdminUser;
            _authManAdminUserPass = authManAdminUserPass;
        }
    }
}
