using System;
using System.ComponentModel.DataAnnotations;

namespace PelreTec.Structure
{
    /// <summary>
    /// A logbook event recorded offline (e.g. a secret was read), sent to the server at the next sync.
    /// </summary>
    public class OmSavedEvent : OmEntityWithGuid
    {
        private EventTypes _eventType;
        private Guid _dataObjectId;
        private string _additionalEventData;
        private bool _transmitted;
        private DateTime? _timeStamp = DateTime.Now;

        public EventTypes EventType { get => _eventType; set => SetProperty(ref _eventType, value); }

        public Guid DataObjectId { get => _dataObjectId; set => SetProperty(ref _dataObjectId, value); }

        [MaxLength]
        public string AdditionalEventData { get => _additionalEventData; set => SetProperty(ref _additionalEventData, value); }

        public bool Transmitted { get => _transmitted; set => SetProperty(ref _transmitted, value); }

        public DateTime? TimeStamp { get => _timeStamp; set => SetProperty(ref _timeStamp, value); }

        /// <summary>
        /// Stored as numbers by position, so new members go at the end.
        /// </summary>
        public enum EventTypes
        {
            GetSecret,
            ContainerChange,
        }
    }
}
