using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one data right of a legitimate. IncludeDataRightKey starts as whether a right key is stored.
    /// </summary>
    public class DataRightBinding : PsrBindableBase
    {
        public DataRightBinding(JalrotorDataRight dataRight)
        {
            DataRight = dataRight;
            _includeDataRightKey = dataRight.RightKey != null;
        }

        private bool _includeDataRightKey;

        private JalrotorDataRight _dataRight;
        public JalrotorDataRight DataRight
        {
            get => _dataRight;
            set => SetProperty(ref _dataRight, value);
        }

        public JalrotorData Legitimate
        {
            get => DataRight.Legitimate;
            set
            {
                DataRight.Legitimate = value;
                OnPropertyChanged();
            }
        }

        public Guid LegitimateId => DataRight.LegitimateId;

        /// <summary>
        /// Name of the holder of the right, by which role members and unit rights are listed.
        /// </summary>
        public string LegitimateName => Legitimate?.DataName();

        public string DataName => DataRight.Data?.DataName();

        /// <summary>
        /// In a multi edit: true adds the rights to each object, false removes them.
        /// </summary>
        public bool MultiEditAdd { get; set; }

        /// <summary>
        /// False for a locked entry (e.g. the creator's own right in a wizard): its rights are not edited in the list.
        /// </summary>
        public bool AllowUserManipulation { get; set; } = true;

        /// <summary>
        /// A user's right on its own entry keeps its key (see GenericRightHandler.UpdateDataRightKey).
        /// </summary>
        public bool CanEditDataRightKey => (DataRight.Data?.Id ?? DataRight.DataId) != LegitimateId;

        /// <summary>
        /// Sets or clears every bit in the mask.
        /// </summary>
        public void SetRight(Rights right, bool add)
        {
            DataRight.Rights = add ? DataRight.Rights | right : DataRight.Rights & ~right;
        }

        /// <summary>
        /// True only when all bits of the mask are set.
        /// </summary>
        public bool IsRightSet(Rights right) => (DataRight.Rights & right) == right;

        public bool IncludeDataRightKey { get => _includeDataRightKey; set => SetProperty(ref _includeDataRightKey, value); }

        public bool OwnerRight { get => DataRight.OwnerRight; set => DataRight.OwnerRight = value; }

        public bool SecuredData { get => DataRight.SecuredData; set => DataRight.SecuredData = value; }

        public DateTime? ValidFrom { get => DataRight.ValidFrom; set => DataRight.ValidFrom = value; }

        public DateTime? ValidTo { get => DataRight.ValidTo; set => DataRight.ValidTo = value; }
    }
}
