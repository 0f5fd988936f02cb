/*
 * Describes one configured authenticator by its id, factor kind, display name and mandatory flag,
 * and is serialized as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace MiriTra.Management {
    [DataContract]
    public class PsrAuthenticator {
        /// <summary>
        /// Id and factor kind are serialized through private readonly fields while their getters
        /// are ignored, so neither can be reassigned after construction, unlike Name and
        /// IsMandatory.
        /// </summary>
        [DataMember]
        private readonly Guid _id;
        [IgnoreDataMember]
        public Guid Id {
            get => _id;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        private readonly AuthTypes _authenticatorType;
        [IgnoreDataMember]
        public AuthTypes AuthenticatorType {
            get => _authenticatorType;
        }

        [DataMember]
        public bool IsMandatory { get; set; }

        public PsrAuthenticator(Guid id, AuthTypes authType, string name, bool isMandatory) {
            _id = id;
            _authenticatorType = authType;
            Name = name;
            IsMandatory = isMandatory;
        }
    }
}
