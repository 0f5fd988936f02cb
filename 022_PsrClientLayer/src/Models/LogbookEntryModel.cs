/*
 * Wraps one JalrotorLogbook record as a read-only display model. The constructor copies the
 * record's fields, rewrites Info for cleanup events, resolves the organisation unit name and
 * decides whether the entry may be opened. Image and type-name properties are computed on first
 * read and cached in private fields, and DataObjectImage is built from DataImageName. The record
 * itself is kept only so DataImageName can check its Active Directory profile id.
 */
using System;

using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;

using ImageSource = System.Windows.Media.ImageSource;

namespace PsrClientLayer.Models
{
    public class LogbookEntryModel : PsrModelBase
    {
        #region private members

        /// <summary>
        /// Source record; after construction it is read only by DataImageName.
        /// </summary>
        private readonly JalrotorLogbook _logbook;
        private ImageSource _dataObjectImage;
        private string _dataImageName;
        private string _dataTypeName;
        private ImageSource _logbookDataObjectImage;

        #endregion

        #region properties

        public string ClientComputerName { get; }

        public string ClientIpAdress { get; }

        public string ClientType { get; }

        public string ClientUser { get; }

        public Guid DataId { get; }
        public string DataName { get; }

        public JalrotorEntityObjectType? DataObjectType { get; }
        public bool IsOpeningAllowed { get; }

        public ImageSource DataObjectImage
        {
            get
            {
                // Built once from DataImageName. When that name is null or whitespace the field
                // stays null, so the lookup is retried on each read.
                if (_dataObjectImage == null)
                {
                    var imageObjectName = DataImageName;
                    _dataObjectImage = string.IsNullOrWhiteSpace(imageObjectName) ? null : ImageResourceHelper.GetImageSource(imageObjectName);
                }

                return _dataObjectImage;
            }
        }
        public string DataImageName
        {
            get
            {
                // Entries with an Active Directory profile id and a group, user or role type
                // return a fixed name directly, without storing it in _dataImageName. Every other
                // case falls through to the type's own image name, which is cached.
                if (_dataImageName == null)
                {
                    if (_logbook.DataActiveDirectoryProfileId != null)
                    {
                        switch (DataObjectType)
                        {
                            case JalrotorEntityObjectType.EntityObjectTypeGroup:
                                return "ImageActiveDirectoryGroup";
                            case JalrotorEntityObjectType.EntityObjectTypeUser:
                                return "ImageActiveDirectoryUser";
                            case JalrotorEntityObjectType.EntityObjectTypeRole:
                                return "ImageActiveDirectoryRole";
                        }
                    }
                    _dataImageName = DataObjectType.GetImageName();
                }

                return _dataImageName;
            }
        }
        public string DataTypeName
        {
            // The nullable type's enum name is the resource key, so a null DataObjectType passes a
            // null key.
            get { return _dataTypeName ?? (_dataTypeName = LanguageHelper.GetStringResourceByName(DataObjectType?.ToString(), typeof(LogbookListViewResource))); }
        }

        public ImageSource LogbookDataObjectImage
        {
            get { return _logbookDataObjectImage ?? (_logbookDataObjectImage = DataObjectType.GetLogbookImage()); }
        }

        public Guid Id { get; }

        public string Info { get; }

        public JalrotorLogbookEvent LogbookEvent { get; }

        public Guid OrganisationUnitId { get; }

        public string OuName { get; }

        public DateTime TimeStamp { get; }
        #endregion
        #region methods
        public LogbookEntryModel(JalrotorLogbook logbook)
        {
            _logbook = logbook;
            ClientComputerName = logbook.ClientComputerName;
            ClientIpAdress = logbook.ClientIpAdress;
            ClientType = logbook.ClientType;
            ClientUser = logbook.ClientUser;
            DataId = logbook.DataId;
            DataName = logbook.DataName;
            DataObjectType = logbook.DataType;
            Id = logbook.Id;
            Info = logbook.Info;
            // For the four cleanup events the raw Info text is inserted into a resource format
            // string, e.g. DescriptionLogbookEntriesCount with logbook.Info as its argument. All
            // other events keep Info unchanged.
            switch (logbook.LogbookEvent)
            {
                case JalrotorLogbookEvent.MtoLogbookEventLogbookCleanup:
                    Info = string.Format(EditLogbookEntryViewResource.DescriptionLogbookEntriesCount, logbook.Info);
                    break;
                case JalrotorLogbookEvent.MtoLogbookEventNotificationCleanup:
                    Info = string.Format(EditLogbookEntryViewResource.DescriptionNotificationsCount, logbook.Info);
                    break;
                case JalrotorLogbookEvent.MtoLogbookEventApplicationRecordCleanup:
                    Info = string.Format(EditLogbookEntryViewResource.DescriptionApplicationRecordsCount, logbook.Info);
                    break;
                case JalrotorLogbookEvent.MtoLogbookEventDocumentHistoryCleanup:
                    Info = string.Format(EditLogbookEntryViewResource.DescriptionHistoricalDocumentsCount, logbook.Info);
                    break;
            }
            LogbookEvent = logbook.LogbookEvent;
            // A missing unit id becomes Guid.Empty here, and OuName is then left null.
            OrganisationUnitId = logbook.OrganisationUnitId ?? Guid.Empty;
            // Uses the unit object attached to the record when present; otherwise the name comes
            // from the session's cached names, looked up by id.
            if (logbook.OrganisationUnitId != null)
                OuName = logbook.OrganisationUnit == null
                    ? Session.OrganisationUnitHandler.GetCachedOrganisationUnitName((Guid) logbook.OrganisationUnitId, null)
                    : OrganisationUnitHelper.GetOrganisationUnitDisplayName(logbook.OrganisationUnit, logbook.OrganisationUnitId);
            TimeStamp = logbook.TimeStamp;
            // Opening is refused for entries without a type and for group, role, tag and formular
            // types; every other type may be opened.
            IsOpeningAllowed = DataObjectType != null &&
                            DataObjectType != JalrotorEntityObjectType.EntityObjectTypeGroup &&
                            DataObjectType != JalrotorEntityObjectType.EntityObjectTypeRole &&
                            DataObjectType != JalrotorEntityObjectType.EntityObjectTypeTag &&
                            DataObjectType != JalrotorEntityObjectType.EntityObjectTypeFormular;
            // Password entries with a null or empty name get a placeholder name instead.
            if(String.IsNullOrEmpty(DataName) && DataObjectType == JalrotorEntityObjectType.EntityObjectTypePassword)
            {
                DataName = LogbookListViewResource.NoPasswordName;
            }
        }
        #endregion
    }
}
