/*
 * Collects local files as new document containers, either as links or as physical uploads, and
 * saves them to the server. Files enter through AddFileToImportList, which builds a container,
 * copies the current tag templates onto it and, for physical imports, gets a file handle and
 * starts the upload. SaveDocumentToDatabase later creates the record, attaches the handle, links
 * the parent containers and publishes an add event. The base edit model's data and tag properties
 * point at whichever import document is selected. The tag-template subscription made in the
 * constructor is removed in DisposeModel.
 */
using TorsaRo.RSA;
using AlleRo;
using MtoSerializationLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;

namespace PsrClientLayer.Models
{
    public class DocumentsAddModel : PsrEditModelBase
    {
        /// <summary>
        /// Upload limit in bytes, capped at 104857600 (100 × 1024 × 1024) whatever the option says.
        /// </summary>
        private readonly int _maxDocumentFileSize;

        /// <summary>
        /// Lower-cased extension list from the option, or null when the option is not set.
        /// </summary>
        private readonly List<string>? _allowedDocumentExtensions;

        private readonly bool _allowDocumentsWithoutExtension;

        private ObservableCollection<DocumentFileBinding>? _importDocuments;

        private bool _importAsLink;

        private Guid[]? _parentContainerIds;

        private DocumentFileBinding? _selectedImportDocument;

        private Guid _selectedParentId;

        public DocumentsAddModel(bool importAsLink, Guid[]? parentContainerIds)
        {
            // Example: an option of 250 MB gives 262144000, so the cap 104857600 wins; an option
            // of 20 MB gives 20971520.
            _maxDocumentFileSize = Math.Min(
                104857600,
                OptionHelper.GetInstance(SessionId).MaxDocumentSizeMb * 1024 * 1024
            );

            // The option is a '|'-separated string, so "pdf|DOCX" becomes ["pdf", "DOCX"] before
            // lower-casing.
            _allowedDocumentExtensions =
                OptionHelper.GetInstance(SessionId).AllowedDocumentTypes?.Split('|').ToList();
            if (_allowedDocumentExtensions != null)
            {
                // The marker entry only switches on extensionless files and is removed so it is
                // never matched as an extension; with no option set, this flag stays false.
                _allowDocumentsWithoutExtension =
                    _allowedDocumentExtensions.Contains("_{216AEF30-66A6-4B6C-B993-437A5A473C12}_");
                _allowedDocumentExtensions.Remove("_{216AEF30-66A6-4B6C-B993-437A5A473C12}_");

                for (var i = 0; i < _allowedDocumentExtensions.Count; i++)
                    _allowedDocumentExtensions[i] = _allowedDocumentExtensions[i].ToLower();
            }


            // ImportDocuments must exist before SelectedParentId is assigned, because that setter
            // iterates it with a null-forgiving operator.
            ImportDocuments = new ObservableCollection<DocumentFileBinding>();
            ImportAsLink = importAsLink;

            ParentContainerIds = parentContainerIds;

            if (SelectedParentId == Guid.Empty)
            {
                // Without a chosen parent, new documents default to the current user's Id.
                SelectedParentId = (CurrentSession.User as JalrotorData)!.Id;
            }
            CurrentDataTagTemplates.CollectionChanged += DataTagTemplatesChanged;
        }


        /// <summary>
        /// Routes the base model's tag editing to the selected import document's container; with
        /// nothing selected the getter returns null and the setter does nothing.
        /// </summary>
        internal override List<JalrotorDataTag>? BaseMtoDataTags
        {
            get => SelectedImportDocument?.Container?.DataTags;
            set
            {
                if (SelectedImportDocument?.Container != null)
                {
                    SelectedImportDocument.Container.DataTags = value;
                }
            }
        }

        /// <summary>
        /// The base model edits the selected document's container; a value that is not a
        /// JalrotorContainer is stored as null.
        /// </summary>
        internal override JalrotorData? BaseData
        {
            get => SelectedImportDocument?.Container;
            set
            {
                if (SelectedImportDocument != null)
                    SelectedImportDocument.Container = value as JalrotorContainer;
            }
        }

        /// <summary>
        /// Every document handled here is new, so assignments are ignored.
        /// </summary>
        internal override bool IsNewData
        {
            get => true;
            set { }
        }

        internal override Guid BaseParentId()
        {
            return SelectedParentId;
        }

        /// <summary>
        /// When the tag templates change, tags are rebuilt from all current templates and overwrite
        /// the tags of every pending document; nothing happens while the list is null or empty.
        /// </summary>
        private void DataTagTemplatesChanged(object? sender, NotifyCollectionChangedEventArgs handler)
        {
            if (ImportDocuments is not { Count: > 0 }) return;

            var tags = GetDataTagsFromDataTagTemplateBindings(CurrentDataTagTemplates.ToList(), true);
            foreach (var importDocument in ImportDocuments)
                importDocument.Container!.DataTags = tags;
        }

        /// <summary>
        /// Converts the byte limit back to whole megabytes, e.g. 104857600 gives 100.
        /// </summary>
        public int DocumentMaxSizeMb => _maxDocumentFileSize / 1024 / 1024;

        public ObservableCollection<DocumentFileBinding>? ImportDocuments
        {
            get => _importDocuments;
            set
            {
                _importDocuments = value;
                OnPropertyChanged(nameof(ImportDocuments));
            }
        }

        public bool ImportAsLink
        {
            get => _importAsLink;
            private set
            {
                _importAsLink = value;
                OnPropertyChanged(nameof(ImportAsLink));
            }
        }

        public Guid UserId => (CurrentSession.User as JalrotorData)!.Id;

        private Guid[]? ParentContainerIds
        {
            get => _parentContainerIds;
            set
            {
                _parentContainerIds = value;
                OnPropertyChanged(nameof(ParentContainerIds));
            }
        }

        /// <summary>
        /// True when any pending document exceeds the size limit.
        /// </summary>
        public bool HasTooLargeFile => ImportDocuments!.Any(doc => doc.IsFileSizeTooLarge);

        public DocumentFileBinding? SelectedImportDocument
        {
            get => _selectedImportDocument;
            set
            {
                _selectedImportDocument = value;
                // Re-assigning the current value runs the SelectedParentId setter again, which
                // copies the parent onto all pending documents.
                if (SelectedImportDocument != null)
                    SelectedParentId = SelectedParentId;
                
                OnPropertyChanged(nameof(SelectedImportDocument));
                OnPropertyChanged(nameof(IsDocumentSelected));
                OnPropertyChanged(nameof(IsSelectedDocumentExe));
                OnPropertyChanged(nameof(CurrentDocMetaData));

                // BaseChanged makes BaseDataChanged run only the first time a given document is
                // selected, so later reselection keeps its edits.
                if (SelectedImportDocument?.BaseChanged == false)
                {
                    BaseDataChanged();
                    SelectedImportDocument.BaseChanged = true;
                }
            }
        }

        /// <summary>
        /// The comparison is case-insensitive and expects the extension with its leading dot.
        /// </summary>
        public bool IsSelectedDocumentExe =>
            SelectedImportDocument != null && SelectedImportDocument.FileExtension.ToLower() == ".exe";

        public IEnumerable<KeyValuePair<string, string>>? CurrentDocMetaData
        {
            // Hides metadata entries whose value is an empty string.
            get => SelectedImportDocument?.MetaData.Where(d => d.Value != string.Empty);
        }

        public bool IsDocumentSelected => SelectedImportDocument != null;

        public Guid SelectedParentId
        {
            get => _selectedParentId;
            set
            {
                _selectedParentId = value;
                OnPropertyChanged(nameof(SelectedParentId));

                // Guid.Empty is stored and announced but never pushed onto the documents.
                if (value == Guid.Empty) return;

                foreach (var doc in ImportDocuments!) doc.ParentOrganisationUnitId = value;
            }
        }

        /// <summary>
        /// Returns null when the binding or its container is missing. Size and extension limits
        /// are checked before the document record is created, so a rejected physical file throws
        /// before any record exists.
        /// </summary>
        public ContainerBinding? SaveDocumentToDatabase(DocumentFileBinding addDocument, Action<Exception>? inheritanceExceptionOccurred = null)
        {
            if (addDocument?.Container == null)
                return null;
            var newDocument = addDocument.Container;

            // File properties gathered at import time are stored on the container as JSON.
            newDocument.DocumentMeta =
                JsonSerializer.SerializeObject(addDocument.MetaData);
            newDocument.DocumentSize = addDocument.FileSizeBytes;
            newDocument.DocumentPath = addDocument.LocalFileName;
            newDocument.DocumentType = addDocument.FileExtension;

            var rightTemplates = CurrentDataRightTemplates.Select(d => d.DataRightTemplate).ToList();

            // The validity timestamp is normalised with LocalEndOfDay before saving.
            newDocument.ValidTimeStamp = newDocument.ValidTimeStamp.LocalEndOfDay();

            // Size and extension limits apply only to physical uploads; links are never rejected
            // here.
            if (!ImportAsLink)
            {
                if (addDocument.IsFileSizeTooLarge)
                    throw new NotSupportedException("Datei zu groß um in die Datenbank geladen zu werden (Max. 100 MB)");
                if (addDocument.IsExtensionDisallowed)
                    throw new NotSupportedException("Dateiendung darf nicht verwendet werden");
            }

            var newContainerBinding = new ContainerBinding(SessionId, newDocument);
            // AddDocument returns a new binding, whose container replaces the local one for the
            // remaining steps.
            newContainerBinding = Session.DocumentHandler!.AddDocument(
                newContainerBinding,
                addDocument.ParentOrganisationUnitId,
                addDocument.FileRsa!,
                rightTemplates,
                SelectedTemplateGroup?.Id,
                inheritanceExceptionOccurred
            );
            newDocument = newContainerBinding.Container;
            
            if (!ImportAsLink)
            {
                // The uploaded file is attached to the created container, and the handle is then
                // closed if one was obtained.
                Session.ContainerHandler!.UpdateContainerFileHandle(newDocument, addDocument.FileHandle);

                if (addDocument.FileHandle != Guid.Empty)
                    Session.FileHandler!.CloseFileHandle(addDocument.FileHandle);
            }

            // Reloads the container by Id so the parent bindings and the published event use the
            // stored state.
            newDocument = Session.ContainerHandler!.GetContainer(newDocument!.Id);
            if (ParentContainerIds != null)
            {
                // Each non-empty parent id gets a binding of group type; empty ids are skipped.
                foreach (var parent in ParentContainerIds.Where(parent => parent != Guid.Empty))
                {
                    Session.DataBindingHandler!.AddDataBinding(newDocument!.Id, newDocument.DataType(), parent,
                        JalrotorEntityObjectType.EntityObjectTypeGroup);
                }
            }

            if (newDocument != null)
            {
                // The add event is raised on the UI thread, and only when the reload returned a
                // container.
                RunOnUiThread(() => { CurrentSession.Aggregators?.PublishAddEvent(SessionId, newDocument); });
            }
            
            return newContainerBinding;
        }

        /// <summary>
        /// Takes the binding by ref and gives it a server file handle. Rejected files get none, and
        /// an existing handle is kept unless overwriteExisting is true.
        /// </summary>
        public void SetDocumentFileHandle(
            ref DocumentFileBinding bindingObj,
            bool overwriteExisting = false
        )
        {
            if (bindingObj.IsFileSizeTooLarge || bindingObj.IsExtensionDisallowed) return;

            if (bindingObj.FileHandle != Guid.Empty && !overwriteExisting) return;

            bindingObj.FileHandle = Session.FileHandler!.GetFileHandle();
        }

        public void AddFileToImportList(string? filePath, Guid newDocumentsParentId, Action<DocumentFileBinding?>? itemAddedCommand)
        {
            if (filePath == null)
            {
                return;
            }

            // The container is created before the binding because both factory methods wrap it.
            var newDocument = Session.ContainerHandler!.InitContainer(JalrotorContainerType.ContainerDocument);

            newDocument.DataTags = new List<JalrotorDataTag>();
            var allDataTagTemplates = CurrentDataTagTemplates.ToList();
            if (allDataTagTemplates.Any())
            {
                var tags = GetDataTagsFromDataTagTemplateBindings(allDataTagTemplates, true);
                if (tags != null)
                { 
                    newDocument.DataTags.AddRange(tags);
                }
            }
            
            // Physical bindings get the size limit and extension rules so they can mark themselves
            // too large or disallowed.
            var newImportDocument =
                ImportAsLink
                    ? DocumentFileBinding.CreateNewDocumentLink(filePath, newDocument)
                    : DocumentFileBinding.CreateNewPhysicalDocument(filePath, newDocument, _maxDocumentFileSize,
                        _allowedDocumentExtensions, _allowDocumentsWithoutExtension);
            newImportDocument.ParentOrganisationUnitId = newDocumentsParentId;
            newImportDocument.MetaData = Session.FileHandler!.GetFileProperties(newImportDocument.LocalFileName);
            // "C:\docs\report.pdf" gives the default name "report".
            newImportDocument.NewDocumentName = Path.GetFileNameWithoutExtension(newImportDocument.LocalFileName);
            // Each document gets its own JalrotorRsa instance, later passed to AddDocument.
            newImportDocument.FileRsa = new JalrotorRsa();

            if (!ImportAsLink)
            {
                // The handle is set before the callback runs, so the receiver sees it; the upload
                // starts only after the callback. The method never adds the binding to
                // ImportDocuments itself.
                SetDocumentFileHandle(ref newImportDocument);
            }

            itemAddedCommand?.Invoke(newImportDocument);

            if (!ImportAsLink)
                TransferPhysicalDocumentToServer(newImportDocument);
        }
        
        /// <summary>
        /// Hands the binding to the document handler, which performs the upload; finished is passed
        /// through.
        /// </summary>
        public void TransferPhysicalDocumentToServer(DocumentFileBinding documentBinding, Action? finished = null)
        {
            Session.DocumentHandler!.TransferPhysicalDocumentToServer(documentBinding, finished);
        }


        /// <summary>
        /// Releases the server side of a pending file. An upload still in progress is aborted,
        /// otherwise the handle is closed; bindings without a handle need nothing.
        /// </summary>
        public void RemoveDocumentFromServer(DocumentFileBinding? documentBinding)
        {
            if (documentBinding == null || documentBinding.FileHandle == Guid.Empty) return;
            if (documentBinding.IsImporting)
                Session.FileHandler!.AbortCurrentUpload(documentBinding.FileHandle);
            else
                Session.FileHandler!.CloseFileHandle(documentBinding.FileHandle);
        }

        public bool UserCanAddTag()
        {
            try
            {
                // Any exception is reported to the trace and treated as "not allowed".
                return Session.OptionHandler!.GetBoolOption("UserRightOptionCanAddTag", throwException: false);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Seal);
                return false;
            }
        }

        protected override void DisposeModel()
        {
            // Detaches the handler added in the constructor so template changes no longer rewrite
            // document tags.
            CurrentDataTagTemplates.CollectionChanged -= DataTagTemplatesChanged;
        }
    }
}
