/*
 * Records saved events through a repository taken from the connection at construction, giving each
 * event a new Guid and the Added state.
 */
using System;
using System.Linq.Expressions;
using ElnoTra;
using PelreTec.Structure;

namespace DalvoFen.Manager
{
    internal class OmEventManager : OmManagerBase
    {
        #region Fields

        private readonly IGenericDataRepository<OmSavedEvent> _eventRepository;

        #endregion

        #region Constructors

        public OmEventManager(OmConnection connection) : base(connection)
        {
            _eventRepository = OmDatabase.GetRepository<OmSavedEvent>(connection);
        }

        #endregion

        #region Public Methods

        public void AddEvent(OmSavedEvent.EventTypes eventType, OmDataEntity data, string additionalData = null)
        {
            // For an OmContainerItem the event points at its container's id rather than the item's
            // own id; a null data argument reaches data.Id and throws.
            _eventRepository.Add(new OmSavedEvent
            {
                EntityState = OmSavedEvent.EntityStates.Added,
                Id = Guid.NewGuid(),
                DataObjectId = data is OmContainerItem ? ((OmContainerItem) data).ContainerId : data.Id,
                EventType = eventType,
                AdditionalEventData = additionalData
            });
        }

        #endregion
    }
}
