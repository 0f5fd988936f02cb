/*
 * Backs an edit view for one document container: it loads the container through the session
 * handlers, tracks whether the current user may write or move it, and saves edits back. Every
 * constructor chains to the parameterless one, which subscribes to container edit events and
 * data-right change events. The id or binding constructor only records the id, and Initialize or
 * DiscardChanges does the actual loading. Load captures the parent unit id, and SaveDocument
 * compares the current ParentOrganisationUnitId against it to decide whether to move the document
 * before updating it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class DocumentEditModel : PsrEditModelBase
    {
        private readonly Guid _documentId;
        /// <summary>
        /// Parent unit id captured by Load. SaveDocument, CheckIfParentUnitHasChanged and
        /// OuHasChanged compare against it, and DiscardChanges resets it by reloading.
        /// </summary>
        private Guid _initialParentId;
        private ContainerBinding _document;
        private bool _isReadonly;
        private bool _userCanEdit;
        private bool _isDownloading;

        public DocumentEditModel()
        {
            // With no aggregators the model receives no edit or rights events at all.
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);

            // Goes through the setter, so IsReadonly and IsOrganisationUnitEnabled notifications
            // are raised immediately.
            IsReadonly = true;
        }

        public DocumentEditModel(Guid documentId)
            : this()
        {
            _documentId = documentId;
            InitModel();
        }

        public DocumentEditModel(ContainerBinding containerBinding)
            : this()
        {
            // If the binding or its Container is null, _documentId stays Guid.Empty, and a later
            // Load requests the container with that empty id.
            Document = containerBinding;
            if (Document?.Container != null)
            {
                _documentId = Document.Container.Id;
            }
            InitModel();
        }

        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            // Events arriving before Load has set Document and its Container are ignored, as are
            // events for other data items.
            if (Document?.Container == null || rightBinding.DataId != Document.Container.Id) return;

            // An empty Id marks a new, unsaved document, which counts as editable. The field is
            // written directly, so both notifications are raised by hand.
            _userCanEdit = Document.Container.Id == Guid.Empty || Document.Container.CheckRights(SessionId, Rights.RightWrite);
            OnPropertyChanged(nameof(UserCanEdit));
            OnPropertyChanged(nameof(IsOrganisationUnitEnabled));

            // Only a lost right forces read-only mode. Regaining the right leaves IsReadonly
            // unchanged.
            if (!UserCanEdit)
            {
                IsReadonly = true;
                DataRightWriteLost?.Invoke();
            }
        }

        private void InitModel()
        {
            // Existing tags are kept. With the id constructor Document is still null here, so this
            // does nothing.
            if (Document?.Container == null || Document.Container.DataTags != null) return;
            Document.Container.DataTags = new List<JalrotorDataTag>();
        }

        public string DocumentName
        {
            get
            {
                if (Document?.Container != null)
                {
                    return Document.Container.Name;
                }

                return string.Empty;
            }
        }

        public bool DataAvailable()
        {
            // Expects Document to be set already, by Load or by the binding constructor.
            return Document.Container != null;
        }

        public void Initialize()
        {
            Load();
        }

        private void Load()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // A missing session or option leaves the footer hidden.
            IsFooterVisible = Session?.OptionHandler.GetBoolOption("DisplayFooterArea") ?? false;
            // A new binding is built even when the lookup returns null, so Document is non-null
            // afterwards but its Container may be null.
            Document = new ContainerBinding(SessionId, Session?.ContainerHandler.GetContainer(_documentId));

            stopWatch.Stop();
            // Measures only the option read and the container fetch, not the rights and parent
            // lookups that follow.
            LoadingTime = stopWatch.ElapsedMilliseconds;

            if (Document.ContainerItems == null)
            {
                Document.ContainerItems = new ObservableCollection<ContainerItemBinding>();
            }

            // For a new or missing container, ParentOrganisationUnitId and _initialParentId keep
            // their previous values.
            if (Document.Container == null || Document.Container.Id == Guid.Empty)
            {
                UserCanEdit = true;
                return;
            }

            UserCanEdit = Document.Container.CheckRights(SessionId, Rights.RightWrite);
            ParentOrganisationUnitId = GetParentId();
            // Both ids are set from the same lookup, so no parent change is reported right after
            // loading.
            _initialParentId = ParentOrganisationUnitId;
            OnPropertyChanged(nameof(ContainerIsLink));
        }

        public void SaveDocument()
        {
            // The document is moved only to a non-empty, changed parent. Clearing the parent to
            // Guid.Empty saves without moving it.
            if (_initialParentId != ParentOrganisationUnitId
                 && ParentOrganisationUnitId != Guid.Empty)
            {
                Session.DataHandler.MoveData(_documentId, ParentOrganisationUnitId);
            }

            Document = Session.DocumentHandler.UpdateDocument(Document);
            // This model also receives its own event. OnContainerChanged then replaces the
            // container only if IsReadonly is set.
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, Document.Container);
        }

        public static string GetDisplayName(JalrotorContainer document)
        {
            if (document == null || document.Id == Guid.Empty)
            {
                return DocumentEditViewResource.DocumentNew;
            }
            return document.DataName();
        }

        public static string GetDisplayHeader(JalrotorContainer document)
        {
            if (document == null || document.Id == Guid.Empty)
            {
                return DocumentEditViewResource.DocumentNew;
            }
            return string.Format(DocumentEditViewResource.DocumentEditArgs, document.DataName());
        }

        public Guid GetParentId()
        {
            if (Document?.Container == null || Document.Container.Id == Guid.Empty)
            {
                return Guid.Empty;
            }

            var parents = Session.DataBindingHandler.GetDataBindingByData(Document.Container.Id);
            if (parents == null) return Guid.Empty;

            // Takes the first binding whose parent is a group or a user. Returns Guid.Empty when
            // there is none.
            return parents.FirstOrDefault(binding =>
                binding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup ||
                binding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser)?.ParentDataId ?? Guid.Empty;
        }

        public void NotifyTriggerViewClose()
        {
            // Requires a loaded Container, which is dereferenced without a null check.
            var triggerConfig = new BindingTriggerConfig
            {
                DataId = Document.Container.Id,
                ObjectType = JalrotorEntityObjectType.EntityObjectTypeDocument,
                HasTrigger = Document.Container.HasTrigger
            };

            CurrentSession.Aggregators?.PublishEditEvent(SessionId, triggerConfig);
        }

        public Dictionary<string, string> GetFileProperties(string filename)
        {
            return Session.FileHandler.GetFileProperties(filename);
        }

        public void DiscardChanges()
        {
            Load();
        }

        public bool CheckIfSelectedParentUnitNotEmpty()
        {
            return ParentOrganisationUnitId != Guid.Empty;
        }

        public bool CheckIfParentUnitCanMove()
        {
            // Requires both edit mode and the move right. A missing container yields false.
            return !IsReadonly && (Document?.Container?.CheckRights(SessionId, Rights.RightMove) ?? false);
        }

        public bool CheckIfParentUnitHasChanged()
        {
            return _initialParentId != ParentOrganisationUnitId;
        }

        public bool UserCanAddTag()
        {
            try
            {
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");
            }
            catch (Exception ex)
            {
                // Any failure reading the option is logged and treated as the user lacking the
                // right.
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                return false;
            }
        }

        private void OnContainerChanged(JalrotorContainer changedContainer)
        {
            if (changedContainer == null || Document?.Container == null) return;
            if (changedContainer.Id != Document.Container.Id) return;

            // Edit events may come from a non-UI thread, so the update is marshalled before
            // touching bound state.
            RunOnUiThread(() =>
            {
                // While the user is editing, incoming changes do not overwrite unsaved edits.
                // Document is still re-announced either way.
                if (IsReadonly)
                {
                    Document.SetContainer(changedContainer);
                }
                OnPropertyChanged(nameof(Document));
            });
        }

        public bool ContainerIsLink => Document?.Container?.DocumentType != null &&
                                       Document.Container.IsDocumentLink();

        /// <summary>
        /// Comparison ignores case, so ".EXE" matches, but "exe" without the dot does not.
        /// </summary>
        public bool IsDocumentTypeExe => Document?.Container?.DocumentType != null &&
                                        Document.Container.DocumentType.ToLower(CultureInfo.InvariantCulture) == ".exe";

        public ContainerBinding Document
        {
            get => _document;
            set
            {
                // Assigning the same instance raises nothing. Mutating the current binding
                // therefore needs an explicit notification, as OnContainerChanged does.
                if (ReferenceEquals(_document, value)) return;
                _document = value;
                OnPropertyChanged(nameof(Document));
            }
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                _isReadonly = value;
                OnPropertyChanged(nameof(IsReadonly));
                OnPropertyChanged(nameof(IsOrganisationUnitEnabled));
            }
        }

        public ContainerItemBinding SelectedDocumentItem { get; set; }

        public bool UserCanEdit
        {
            get => _userCanEdit;
            set => SetProperty(ref _userCanEdit, value);
        }

        public long LoadingTime { get; set; }
        /// <summary>
        /// A plain auto-property, so changing it raises no notification, including none for
        /// IsOrganisationUnitEnabled or OuHasChanged.
        /// </summary>
        public Guid ParentOrganisationUnitId { get; set; }
        public bool IsFooterVisible { get; set; }

        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                OnPropertyChanged(nameof(IsDownloading));
            }
        }

        public bool IsOrganisationUnitEnabled => CheckIfParentUnitCanMove();
        public Action DataRightWriteLost { get; set; }
        /// <summary>
        /// Gives the same result as CheckIfParentUnitHasChanged.
        /// </summary>
        public bool OuHasChanged => !_initialParentId.Equals(ParentOrganisationUnitId);
    }
}
