using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using AlleRo;
using Newtonsoft.Json;

namespace PelreTec.Structure
{
    /// <summary>
    /// Offline copy of a data object of the server (container, item, organisation unit, role, tag,
    /// application) with its rights, tags and parent bindings.
    /// </summary>
    public abstract class OmDataEntity : OmEntityWithGuid, INamedObject
    {
        private DateTime? _timeStamp;
        private DateTime? _validTimeStamp;
        private Guid? _changedOrganisationUnitId;
        private int _position;
        private List<OmDataRight> _dataRights;
        private List<OmDataTag> _dataTags;
        private List<OmDataBinding> _parentDataBindings;
        private bool _isFavorite;
        private byte[] _publicKey;
        private bool _hasTrigger;
        private bool _hasTriggerAlert;

        /// <summary>
        /// Time of the last change on the server.
        /// </summary>
        [Index]
        public DateTime? TimeStamp
        {
            get => _timeStamp;
            set => SetProperty(ref _timeStamp, value);
        }

        public DateTime? ValidTimeStamp
        {
            get => _validTimeStamp;
            set => SetProperty(ref _validTimeStamp, value);
        }

        [Index]
        public Guid? ChangedOrganisationUnitId
        {
            get => _changedOrganisationUnitId;
            set => SetProperty(ref _changedOrganisationUnitId, value);
        }

        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        [ForeignKey("DataId")]
        [JsonIgnore]
        public virtual List<OmDataRight> DataRights
        {
            get => _dataRights;
            set => SetProperty(ref _dataRights, value);
        }

        [ForeignKey("DataId")]
        [JsonIgnore]
        public virtual List<OmDataTag> DataTags
        {
            get => _dataTags;
            set => SetProperty(ref _dataTags, value);
        }

        [ForeignKey("DataId")]
        [JsonIgnore]
        public virtual List<OmDataBinding> ParentDataBindings
        {
            get => _parentDataBindings;
            set => SetProperty(ref _parentDataBindings, value);
        }

        /// <summary>
        /// Set when read for the current user, not stored.
        /// </summary>
        [NotMapped]
        public bool IsFavorite
        {
            get => _isFavorite;
            set => SetProperty(ref _isFavorite, value);
        }

        /// <summary>
        /// Public RSA key of the object (users, groups, roles); rights given to it carry keys encrypted with it.
        /// </summary>
        public byte[] PublicKey
        {
            get => _publicKey;
            set => SetProperty(ref _publicKey, value);
        }

        public bool HasTrigger { get => _hasTrigger; set => SetProperty(ref _hasTrigger, value); }

        public bool HasTriggerAlert { get => _hasTriggerAlert; set => SetProperty(ref _hasTriggerAlert, value); }

        public abstract JalrotorEntityObjectType DataType();
        public abstract string DataName();
        public abstract override string TypedDataName();
        public abstract string DataTypeName();
        public abstract string ExtendedDataName();
        public abstract string GetImageName();

        /// <summary>
        /// Expression that tells whether an object of this kind contains search in its name.
        /// </summary>
        public abstract Expression<Func<T, bool>> ContentSearchExpression<T>(string search);

        public abstract bool Compare(OmDataEntity otherData);

        /// <summary>
        /// Compares the fields every data object has.
        /// </summary>
        public bool CompareBase(OmDataEntity otherData)
        {
            if (otherData == null)
            {
                return false;
            }
            return Id == otherData.Id && TimeStamp == otherData.TimeStamp && ValidTimeStamp == otherData.ValidTimeStamp
                && ChangedOrganisationUnitId == otherData.ChangedOrganisationUnitId && Position == otherData.Position
                && DeletedInOfflineMode == otherData.DeletedInOfflineMode;
        }
    }
}
