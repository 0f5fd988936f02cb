/*
 * Pairs a Guid with an unsigned required count for data-contract serialization; the Guid travels
 * through the private field, so it is settable only by constructor or serializer.
 */
using System;
using System.Runtime.Serialization;

namespace MiriTra.Management
{
    [DataContract]
    public class PsrAuthConfig
    {
        [DataMember]
        private readonly Guid _id;
        /// <summary>
        /// Excluded so the Guid is not serialized twice.
        /// </summary>
        [IgnoreDataMember]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        [DataMember]
        public uint RequiredCount { get; set; }

        /// <summary>
        /// RequiredCount stays 0 here.
        /// </summary>
        public PsrAuthConfig(Guid id)
        {
            _id = id;
        }

        public PsrAuthConfig(Guid id, uint requiredCount)
        {
            _id = id;
            RequiredCount = requiredCount;
        }
    }
}
