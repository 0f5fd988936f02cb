using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// The rights of one legitimate (user, group or role; Guid.Empty for everyone) on one data
    /// object. RightKey is the object's key encrypted for the legitimate.
    /// </summary>
    public class OmDataRight : OmEntityWithStringId
    {
        private Guid _dataId;
        private Guid _legitimateId;
        private OmRights _rights;
        private byte[] _rightKey;
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private bool _securedData;
        private bool _ownerRight;
        private byte[] _legitimatePublicKey;
        private OmDataEntity _legitimate;
        private OmDataEntity _data;

        [Index]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid DataId { get => _dataId; set => SetProperty(ref _dataId, value); }

        [Index]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid LegitimateId { get => _legitimateId; set => SetProperty(ref _legitimateId, value); }

        [Index]
        public OmRights Rights { get => _rights; set => SetProperty(ref _rights, value); }

        public byte[] RightKey { get => _rightKey; set => SetProperty(ref _rightKey, value); }

        [Index]
        public DateTime? ValidFrom { get => _validFrom; set => SetProperty(ref _validFrom, value); }

        [Index]
        public DateTime? ValidTo { get => _validTo; set => SetProperty(ref _validTo, value); }

        public bool SecuredData { get => _securedData; set => SetProperty(ref _securedData, value); }

        public bool HasRightKey { get; set; }

        /// <summary>
        /// Set on a legitimate's right when others may not change it.
        /// </summary>
        public bool OwnerRight { get => _ownerRight; set => SetProperty(ref _ownerRight, value); }

        /// <summary>
        /// Public key of the legitimate, filled in when read (from the user or role).
        /// </summary>
        [NotMapped]
        public byte[] LegitimatePublicKey { get => _legitimatePublicKey; set => SetProperty(ref _legitimatePublicKey, value); }

        /// <summary>
        /// The user or role of LegitimateId, filled in when read.
        /// </summary>
        [NotMapped]
        public OmDataEntity Legitimate { get => _legitimate; set => SetProperty(ref _legitimate, value); }

        [NotMapped]
        public OmDataEntity Data { get => _data; set => SetProperty(ref _data, value); }

        public override string TypedDataName() => Data?.TypedDataName() ?? base.TypedDataName();

        protected override string GetIdAsString() => DataId + "_" + LegitimateId;
    }
}
