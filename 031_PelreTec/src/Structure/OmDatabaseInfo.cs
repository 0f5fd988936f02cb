using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PelreTec.Structure
{
    /// <summary>
    /// Facts about the offline database itself (e.g. the time of the last full sync).
    /// </summary>
    public class OmDatabaseInfo : OmEntityWithGuid
    {
        private OmDatabaseInfoType _infoType;
        private DateTime _timestampUtc;
        private bool _rootOu;
        private int _integerVal;
        private DateTime? _timestampUtcVal;

        [Index]
        public OmDatabaseInfoType InfoType { get => _infoType; set => SetProperty(ref _infoType, value); }

        public DateTime TimestampUtc { get => _timestampUtc; set => SetProperty(ref _timestampUtc, value); }

        public bool RootOu { get => _rootOu; set => SetProperty(ref _rootOu, value); }

        public int IntegerVal { get => _integerVal; set => SetProperty(ref _integerVal, value); }

        public DateTime? TimestampUtcVal { get => _timestampUtcVal; set => SetProperty(ref _timestampUtcVal, value); }

        /// <summary>
        /// The date value of the info.
        /// </summary>
        [NotMapped]
        public DateTime? DateValue { get => TimestampUtcVal; set => TimestampUtcVal = value; }

        public enum OmDatabaseInfoType
        {
            LastFullSyncFromServer,
            LastSync,
        }
    }
}
