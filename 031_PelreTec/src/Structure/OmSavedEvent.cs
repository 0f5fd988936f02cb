using System;
using System.ComponentModel.DataAnnotations;

namespace PelreTec.Structure
{
    /// <summary>
    /// A logbook event recorded offline, sent to the server at the next sync.
    /// </summary>
    public class OmSavedEvent : OmEntityWithGuid
    {
        private int _theInt;
        private Guid _eventGuid;
        private string _theString;
        private int _theOtherInt;
        private bool _transmitted;
        private DateTime? _timeStamp;

        public int TheInt { get => _theInt; set => SetProperty(ref _theInt, value); }

        public Guid EventGuid { get => _eventGuid; set => SetProperty(ref _eventGuid, value); }

        [MaxLength]
        public string TheString { get => _theString; set => SetProperty(ref _theString, value); }

        public int TheOtherInt { get => _theOtherInt; set => SetProperty(ref _theOtherInt, value); }

        public bool Transmitted { get => _transmitted; set => SetProperty(ref _transmitted, value); }

        public DateTime? TimeStamp { get => _timeStamp; set => SetProperty(ref _timeStamp, value); }
    }
}
