using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthFields
{
    /// <summary>
    /// The fields of a login step by key (see AuthConst).
    /// </summary>
    [DataContract]
    public class AuthenticationFieldCollection
    {
        public AuthenticationFieldCollection()
        {
            AuthenticationFields = new Dictionary<string, AuthenticationField>();
        }

        [DataMember]
        public Dictionary<string, AuthenticationField> AuthenticationFields { get; set; }

        /// <summary>
        /// The value of the field, or null when there is no field under the key.
        /// </summary>
        public string this[string key] => AuthenticationFields.TryGetValue(key, out AuthenticationField field) ? field.Value : null;

        /// <summary>
        /// Adds the field, or replaces the one under the same key.
        /// </summary>
        public void Set(string key, AuthenticationField field)
        {
            AuthenticationFields[key] = field;
        }
    }
}
