using System;
using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// One edited right of a legitimate. IncludeDataRightKey starts as whether a right key is stored.
    /// </summary>
    public class DataRightBinding : PsrBindableBase
    {
        private bool _includeDataRightKey;

        public DataRightBinding(OmSessionId sessionId, OmDataRight dataRight) : base(sessionId)
        {
            DataRight = dataRight;
            _includeDataRightKey = dataRight.RightKey != null;
        }

        public OmDataRight DataRight { get; }

        public OmDataEntity Legitimate => DataRight.Legitimate;

        /// <summary>
        /// In a multi edit: true adds the rights to each object, false removes them.
        /// </summary>
        public bool MultiEditAdd { get; set; }

        public bool IncludeDataRightKey { get => _includeDataRightKey; set => SetProperty(ref _includeDataRightKey, value); }

        public bool OwnerRight { get => DataRight.OwnerRight; set => DataRight.OwnerRight = value; }

        public bool SecuredData { get => DataRight.SecuredData; set => DataRight.SecuredData = value; }

        public DateTime? ValidFrom { get => DataRight.ValidFrom; set => DataRight.ValidFrom = value; }

        public DateTime? ValidTo { get => DataRight.ValidTo; set => DataRight.ValidTo = value; }
    }
}
