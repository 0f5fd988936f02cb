/*
 * Wraps a container record being imported as a document, exposing its name, path, comment,
 * parameters and expiry as bindable properties that read and write straight through to the
 * container. Two factory methods choose between a physical file, which is checked against a size
 * limit and an extension list, and a link, which skips both checks. Construction stores the
 * limits, attaches the container, parses its metadata JSON, sets the local path and then
 * validates. Validation errors are kept through the error-checked base and refreshed whenever the
 * document name changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using TorsaRo.RSA;
using JalrotorStringLib;
using PsrClientLayer.Annotations;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DocumentFileBinding : BaseErrorCheckedModel
    {
        #region Fabric Methods

        /// <summary>
        /// Physical documents are checked against maxDocSizeBytes and allowedDocumentExtensions;
        /// list extensions in lowercase without the leading dot, since the check lowercases and
        /// trims the file's extension before an exact Contains lookup.
        /// </summary>
        public static DocumentFileBinding CreateNewPhysicalDocument(string fullFileName, [NotNull] JalrotorContainer containerObj, long maxDocSizeBytes, 
            List<string> allowedDocumentExtensions, bool allowDocumentsWithoutExtension)
        {
            return new DocumentFileBinding(fullFileName, containerObj, false, maxDocSizeBytes, allowedDocumentExtensions, allowDocumentsWithoutExtension);
        }

        /// <summary>
        /// Links take the constructor defaults, a 104857600-byte limit (100 MiB) and an empty
        /// extension list, and both are ignored because ImportAsLink is true.
        /// </summary>
        public static DocumentFileBinding CreateNewDocumentLink(string fullFileName, [NotNull] JalrotorContainer containerObj)
        {
            return new DocumentFileBinding(fullFileName, containerObj, true);
        }

        #endregion

        #region Construction

        /// <summary>
        /// Order matters: Container must be set before InitDocument and before LocalFileName, whose
        /// setter writes into it, and CheckPlausi runs last because it reads the name from the
        /// container and the extension from the path just set.
        /// </summary>
        private DocumentFileBinding(string fullFileName, [NotNull] JalrotorContainer containerObj, bool importDocumentAsLink = false, 
            long maxDocSizeBytes = 104857600, List<string> allowedDocumentExtensions = null, bool allowDocumentsWithoutExtension = false)
        {
            _maxDocSizeBytes = maxDocSizeBytes;
            // A null list becomes empty, so a physical document is then rejected unless
            // extensionless files are allowed and the file has no extension.
            _allowedDocumentExtensions = allowedDocumentExtensions ?? new List<string>();
            _allowNoExtension = allowDocumentsWithoutExtension;

            ImportAsLink = importDocumentAsLink;
            Container = containerObj;

            InitDocument();

            LocalFileName = fullFileName;

            CheckPlausi();
        }

        private void InitDocument()
        {
            // With no container or no metadata string, MetaData stays null rather than becoming an
            // empty dictionary.
            if (Container?.DocumentMeta == null)
                return;

            MetaData = MtoSerializationLib.JsonSerializer.DeserializeObject<Dictionary<string, string>>(Container.DocumentMeta);
        }

        #endregion

        #region Methods

        private void CheckPlausi()
        {
            // Errors are cleared first so each run reflects only the current name and path, not
            // errors left from earlier values.
            ClearErrorsForAllProperties();

            AddError(GetErrorForNullOrWhitespace(NewDocumentName), nameof(NewDocumentName));
            AddError(GetErrorForValueIsTooLong(NewDocumentName, 255), nameof(NewDocumentName));

            if (IsExtensionDisallowed)
            {
                // The error is keyed to the FileExtension property even though it is computed from
                // LocalFileName.
                AddError(DocumentsAddViewResource.InvalidFileExtension, "FileExtension");
            }
        }


        #endregion

        #region Public Properties

        public DateTime ImportStartTime { get; set; }

        /// <summary>
        /// Stored in Container.DocumentPath; setting it does not rerun CheckPlausi, so the
        /// extension error is only recomputed when the name changes or a new object is built.
        /// </summary>
        public string LocalFileName
        {
            get => Container.DocumentPath;
            set
            {
                Container.DocumentPath = value;
                OnPropertyChanged();
            }
        }

        public string NewDocumentName
        {
            get => Container.Name;
            set
            {
                Container.Name = value;
                OnPropertyChanged();
                CheckPlausi();
            }
        }

        public string ShowListFileName => Path.GetFileName(LocalFileName);

        public string FileExtension => Path.GetExtension(LocalFileName);

        public string FilePath => Path.GetDirectoryName(LocalFileName);

        /// <summary>
        /// Any exception from the session's icon lookup falls back to the generic ImageDocument
        /// resource.
        /// </summary>
        public ImageSource FileIconImageSource
        {
            get
            {
                try
                {
                    return SingletonFileIcons.GetInstance(SessionId).GetIconForExtension(FileExtension);
                }
                catch (Exception)
                {
                    return ImageResourceHelper.GetImageSource("ImageDocument");
                }
            }
        }

        /// <summary>
        /// Both size properties read the file from disk on each access; a missing file counts as 0
        /// bytes.
        /// </summary>
        public string FileSize => JalrotorStringFunc.GetReadableFileSize(GetFileBytes(), true);
        public long FileSizeBytes => GetFileBytes();
        /// <summary>
        /// Links are never too large: for example, a 200000000-byte file with the default limit is
        /// too large when imported physically, but not when imported as a link.
        /// </summary>
        public bool IsFileSizeTooLarge => FileSizeBytes > _maxDocSizeBytes && !ImportAsLink;

        /// <summary>
        /// Example: with the allowed list ["pdf"], the file Report.PDF yields "pdf", which is
        /// found, so it is allowed; a file named README yields an empty extension and passes only
        /// when extensionless files are permitted; links always pass.
        /// </summary>
        public bool IsExtensionDisallowed =>
            !ImportAsLink && !(_allowNoExtension && string.IsNullOrEmpty(FileExtension?.TrimStart('.').ToLower())) &&
            !_allowedDocumentExtensions.Contains(FileExtension?.TrimStart('.').ToLower());

        public Guid ParentOrganisationUnitId
        {
            get => _parentOrganisationUnitId;
            set
            {
                _parentOrganisationUnitId = value;
                OnPropertyChanged();
            }
        }

        public string Parameters {
            get => Container.DocumentParams;
            set {
                Container.DocumentParams = value;
                OnPropertyChanged();
            }
        }

        public DateTime? ExpirationDate {
            get => Container.ValidTimeStamp;
            set {
                Container.ValidTimeStamp = value;
                OnPropertyChanged();
            }
        }

        public JalrotorContainer Container { get; set; }

        public Dictionary<string, string> MetaData { get; set; }

        public string Comment {
            get => Container.Description;
            set {
                Container.Description = value;
                OnPropertyChanged();
            }
        }

        public bool IsImporting
        {
            get => _isImporting;
            set
            {
                _isImporting = value;
                OnPropertyChanged();
            }
        }

        public bool IsEncrypting
        {
            get => _isEncrypting;
            set
            {
                _isEncrypting = value;
                OnPropertyChanged();
            }
        }

        public bool IsTransfering
        {
            get => _isTransfering;
            set
            {
                _isTransfering = value;
                OnPropertyChanged();
            }
        }

        public int CurrentProgressPercent
        {
            get => _currentProgressPercent;
            set
            {
                _currentProgressPercent = value;
                OnPropertyChanged();
            }
        }

        public TimeSpan RemainingTime
        {
            get => _remainingTime;
            set
            {
                _remainingTime = value;
                OnPropertyChanged();
            }
        }

        public bool ImportAsLink { get; set; }
        public Guid FileHandle { get; set; }
        public JalrotorRsa FileRsa { get; set; }

        public bool EncryptionFailed
        {
            get => _encryptionFailed;
            set
            {
                _encryptionFailed = value;
                OnPropertyChanged();
            }
        }

        public bool BaseChanged
        {
            get { return _baseChanged; }
            set { SetProperty(ref _baseChanged, value); }
        }

        #endregion


        #region Attributes

        private long _maxDocSizeBytes;
        private readonly List<string> _allowedDocumentExtensions;
        private readonly bool _allowNoExtension;

        private Guid _parentOrganisationUnitId;

        private bool _isImporting;
        private bool _isEncrypting;
        private bool _isTransfering;

        private int _currentProgressPercent;
        private TimeSpan _remainingTime;

        private bool _encryptionFailed;

        private bool _baseChanged;

        #endregion

  
        /// <summary>
        /// Returns 0 instead of throwing when the path does not exist, which also covers a null
        /// path.
        /// </summary>
        private long GetFileBytes()
        {
            if (!File.Exists(LocalFileName))
                return 0;

            var f = new FileInfo(LocalFileName);
            return f.Length;
        }

        protected override void DisposeModel()
        {
        }
    }

}
