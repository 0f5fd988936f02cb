/*
 * Holds data for right changes: who gets which rights, validity periods, and progress while rights
 * are saved. RightHandlerChanges also provides a display name and a public key, taken from its
 * seal or from its data.
 */
using System;
using QuaveVia.PsrService;
using AlleRo;
using AlleLio.Language;

namespace PsrClientLayer.Handler
{
    public class RightHandlerChanges : INamedObject
    {
        public JalrotorData LegitimateData { get; set; }
        public Guid LegitimateId { get; set; }
        public Rights LegitimateRights { get; set; }
        public bool LegitimateRightsAdd { get; set; }
        public bool IncludeDataRightKey { get; set; }
        public bool OwnerRight { get; set; }
        public bool SecurdeData { get; set; }
        public RightPropertyUpdates RightPropertyUpdates;
        public JalrotorSeal Seal { get; set; }

        /// <summary>
        /// A seal's key wins over the data's key. The result is null when neither is set.
        /// </summary>
        public byte[] PublicKey
        {
            get
            {
                if (Seal != null)
                {
                    return Seal.PublicKey;
                }

                return LegitimateData?.PublicKey;
            }
        }

        /// <summary>
        /// Joins the id, the rights, the add flag and the key flag, separated by commas.
        /// </summary>
        public override string ToString()
        {
            return LegitimateId + ", " + LegitimateRights.ToString() + ", " + LegitimateRightsAdd + ", " +
                   IncludeDataRightKey;
        }

        public string DataName()
        {
            // Uses "unknown" when there is no data or its name is null.
            return string.Format(INamedObjectViewResource.RightHandlerChangesDataName, LegitimateData?.DataName() ?? "unknown");
        }

        public string ExtendedDataName()
        {
            return DataName();
        }

        public string DataTypeName()
        {
            // Returns the full runtime type name, so subclasses report their own type.
            return this.GetType().ToString();
        }
    }

    public class RightHandlerValidChanges
    {
        public Guid LegitimateId { get; set; }
        public JalrotorData LegitimateData { get; set; }
        public DateTime? ValidFrom{ get; set; }
        public DateTime? ValidTo { get; set; }
    }

    public class RightSavingEvent
    {
        public RightHandlerChanges Rc;
        public JalrotorData Data;
        public int CurrentIndex;
        public int NumIndexes;

        /// <summary>
        /// Carries the change, its data and the index and count given by the caller, so listeners
        /// can report progress.
        /// </summary>
        public RightSavingEvent(RightHandlerChanges rc, JalrotorData data, int currentIndex, int numIndexes)
        {
            this.Rc = rc;
            this.Data = data;
            this.CurrentIndex = currentIndex;
            this.NumIndexes = numIndexes;
        }
    }

    public class ItemRightsSavingEvent
    {
        public JalrotorData Data;

        public ItemRightsSavingEvent(JalrotorData data)
        {
            this.Data = data;
        }
    }
}
