using System.Runtime.Serialization;

namespace MiriTra.Management {
    /// <summary>
    /// Base of the server-side settings of an authenticator; each server type adds its own values.
    /// </summary>
    [DataContract]
    public abstract class AuthServerConfig {
    }
}
