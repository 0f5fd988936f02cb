/*
 * Holds one rights change for a legitimate entity, with flags that control how the change is
 * applied and the entity's public key.
 */
using PelreTec.Structure;
using System;

namespace TelneNia.Handler
{
    public class RightHandlerChanges
    {
        public OmDataEntity LegitimateData { get; set; }
        public Guid LegitimateId { get; set; }
        public OmRights LegitimateRights { get; set; }
        public bool LegitimateRightsAdd { get; set; }
        public bool IncludeDataRightKey { get; set; }
        public bool OwnerRight { get; set; }
        public bool SecurdeData { get; set; }

        /// <summary>
        /// This is null when no entity is set.
        /// </summary>
        public byte[] PublicKey => LegitimateData?.PublicKey;

        public override string ToString()
        {
            // Prints only the id, rights and two flags; OwnerRight, SecurdeData and the entity are
            // not included.
            return $"{LegitimateId.ToString()}, {LegitimateRights.ToString()}, {LegitimateRightsAdd.ToString()}, {IncludeDataRightKey.ToString()}";
        }
    }
}
