/*
 * Shows a read-only preview of one document inside a tab, loaded either from a file path or from
 * an in-memory stream, and offers text search, zoom and a ribbon action that opens the document in
 * its default program. Construction only records the source and the document type. The actual
 * viewer is built when ViewLoadedCommand runs, which picks a PDF, spreadsheet, rich-text or image
 * control by document type and puts it into ViewerContent. Search commands and key handlers then
 * work on whichever viewer field is non-null. Dispose unhooks and releases that viewer and its
 * streams, and can delete the source file.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;

namespace PsrWpfClient.ViewModel.Documents
{
    [PsrRibbonPage("PageStart", 0, "GroupActions")]
    public class DocumentFileTabPreviewViewModel :
        PsrViewModelBase,
        Wpf.Interfaces.IDocumentBase
    {
        #region Fields

        /// <summary>
        /// Set only by the file-path constructor; Dispose deletes the source file only when this
        /// and _isOpenFile are both true.
        /// </summary>
        readonly bool _deleteFileAfterClose;
        /// <summary>
        /// True when the document comes from _openFileName, false when it comes from the stream
        /// passed to the stream constructor; every Create method branches on it.
        /// </summary>
        readonly bool _isOpenFile;

        readonly string _openFileName;
        /// <summary>
        /// Lower-cased extension of the container's document type, set only for stream-based
        /// previews; the format switches in CreateRichEditControl and CreateSpreadsheetControl
        /// compare against it.
        /// </summary>
        readonly string _documentExtension;
        readonly IDocumentOperations _documentOperations;
        readonly SupportedDocumentType _documentType;
        readonly JalrotorContainer _container;

        PsrDelegateCommand _closeSearchPanelCommand;
        PsrDelegateCommand _searchNextPdfCommand;
        PsrDelegateCommand _searchNextWordCommand;
        PsrDelegateCommand _viewLoadedCommand;
        PsrDelegateCommand<KeyEventArgs> _inputKeyDownCommand;

        /// <summary>
        /// _imageObject, _bitmap and _bitmapMemoryStream are created only on the stream path of
        /// CreateImageEdit and are disposed together at the end of Dispose.
        /// </summary>
        Bitmap _bitmap;

        bool _searchControlVisible;
        bool _searchIsCaseSensitive;
        bool _searchWholeWords;
        bool _wordSearchControlVisible;

        /// <summary>
        /// End point of the previous rich-text hit, so that the next search continues after it;
        /// null means the next search starts at the top of the document.
        /// </summary>
        DocumentRange _lastSearchResultRange;

        HorizontalAlignment _horizontalAlignment;

        System.Drawing.Image _imageObject;
        ImageEdit _imageEdit;
        MemoryStream _bitmapMemoryStream;
        /// <summary>
        /// Always holds a stream: the chained constructor creates an empty one, and the stream
        /// constructor replaces it with the caller's stream, which Dispose then closes.
        /// </summary>
        MemoryStream _myOpenStream;
        object _viewerContent;

        PdfViewerControl _pdfViewerControl;
        RichEditControl _richEditControl;

        string _searchText;

        SpreadsheetControl _spreadsheetControl;
        VerticalAlignment _verticalAlignment;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Shared setup for both public constructors; starting with an empty stream lets the PDF
        /// path copy a file into it.
        /// </summary>
        DocumentFileTabPreviewViewModel(JalrotorContainer container, IDocumentOperations documentOperations)
            : base(null)
        {
            _container = container;
            _myOpenStream = new MemoryStream();
            _documentOperations = documentOperations;
        }

        public DocumentFileTabPreviewViewModel(string openFileName, JalrotorContainer container, IDocumentOperations documentOperations, bool deleteAfterClose = false)
            : this(container, documentOperations)
        {
            _openFileName = openFileName;
            // The document type comes from the file name alone, and ViewLoaded later uses it to
            // choose the viewer.
            _documentType = DocumentsHelper.GetDocumentType(openFileName);
            _isOpenFile = true;
            _deleteFileAfterClose = deleteAfterClose;
        }

        public DocumentFileTabPreviewViewModel(MemoryStream openStream, JalrotorContainer container, IDocumentOperations documentOperations)
            : this(container, documentOperations)
        {
            // Rewinds the stream because the caller may have left its position at the end after
            // writing, and the loaders read from the current position.
            openStream.Seek(0, SeekOrigin.Begin);

            _myOpenStream = openStream;
            // Lower-casing with the invariant culture lets an extension such as ".DOCX" match the
            // ".docx" case in the format switches.
            _documentExtension = container.DocumentType.ToLower(CultureInfo.InvariantCulture);
            // The type is derived from a made-up file name that ends in the container's extension,
            // so stream previews are classified the same way as file previews.
            _documentType = DocumentsHelper.GetDocumentType("tmp{0}" + _documentExtension);
            _isOpenFile = false;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// The commands below are created lazily on first access and then reused, so bindings
        /// always receive the same instance.
        /// </summary>
        public PsrDelegateCommand CloseSearchPanelCommand => _closeSearchPanelCommand ??
                                                             (_closeSearchPanelCommand = new PsrDelegateCommand(CloseSearchPanel));

        /// <summary>
        /// HorizontalAlignment and VerticalAlignment are bound by the view; ViewLoaded sets them to
        /// Stretch, and CreateImageEdit and ShowError change them to Center.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => SetProperty(ref _horizontalAlignment, value, () => HorizontalAlignment);
        }

        public PsrDelegateCommand<KeyEventArgs> InputKeyDownCommand => _inputKeyDownCommand ??
                                                                       (_inputKeyDownCommand = new PsrDelegateCommand<KeyEventArgs>(SearchInputKeyDown));

        public bool SearchControlVisible
        {
            get => _searchControlVisible;
            set => SetProperty(ref _searchControlVisible, value, () => SearchControlVisible);
        }

        public bool SearchIsCaseSensitive
        {
            get => _searchIsCaseSensitive;
            set => SetProperty(ref _searchIsCaseSensitive, value, () => SearchIsCaseSensitive);
        }

        public PsrDelegateCommand SearchNextPdfCommand => _searchNextPdfCommand ??
                                                          (_searchNextPdfCommand = new PsrDelegateCommand(SearchInPdf));

        public PsrDelegateCommand SearchNextWordCommand => _searchNextWordCommand ??
                                                          (_searchNextWordCommand = new PsrDelegateCommand(SearchInWord));

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value, () => SearchText);
        }

        public bool SearchWholeWords
        {
            get => _searchWholeWords;
            set => SetProperty(ref _searchWholeWords, value, () => SearchWholeWords);
        }

        public VerticalAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set => SetProperty(ref _verticalAlignment, value, () => VerticalAlignment);
        }

        /// <summary>
        /// The viewer control or error text currently shown; it stays null until ViewLoaded runs.
        /// </summary>
        public object ViewerContent
        {
            get => _viewerContent;
            set => SetProperty(ref _viewerContent, value, () => ViewerContent);
        }

        public PsrDelegateCommand ViewLoadedCommand => _viewLoadedCommand ??
                                                       (_viewLoadedCommand = new PsrDelegateCommand(ViewLoaded));

        public bool WordSearchControlVisible
        {
            get => _wordSearchControlVisible;
            set => SetProperty(ref _wordSearchControlVisible, value, () => WordSearchControlVisible);
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Hands the document to the default program and then closes this tab. The tab is closed
        /// even if the hand-off throws, because the exception is only shown to the user and not
        /// rethrown.
        /// </summary>
        [PsrRibbonItem("GroupActions", "OpenInDefaultProgram", "ImageApplicationOpenWithDefaultMulti", 0, true)]
        public void OpenInDefaultProgram()
        {
            try
            {
                // A non-null file name means the document is already local; otherwise the helper
                // is asked to download it first.
                if (_openFileName != null)
                {
                    DocumentsHelper.OpenInDefaultProgram(_container);
                }
                else
                {
                    DocumentsHelper.DownloadAndOpen(_container, true);
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }

            _documentOperations?.CloseDocument(this);
        }

        /// <summary>
        /// Has no preparation work and always reports success.
        /// </summary>
        public bool Prepare()
        {
            return true;
        }

        void CloseSearchPanel()
        {
            SearchControlVisible = false;
            WordSearchControlVisible = false;
        }

        /// <summary>
        /// Builds a read-only image viewer. A file is read through its URI. A stream is first
        /// decoded with System.Drawing and re-encoded as BMP into a separate memory stream, and
        /// BitmapImage reads from that stream.
        /// </summary>
        ImageEdit CreateImageEdit()
        {
            var bitmapImage = new BitmapImage { CacheOption = BitmapCacheOption.None };
            bitmapImage.BeginInit();

            if (_isOpenFile)
            {
                // Uri needs an absolute path here; a relative one throws a UriFormatException,
                // which the catch in ViewLoaded reports.
                bitmapImage.UriSource = new Uri(_openFileName);
            }
            else
            {
                _imageObject = System.Drawing.Image.FromStream(_myOpenStream);
                _bitmap = new Bitmap(_imageObject);

                _bitmapMemoryStream = new MemoryStream();
                _bitmap.Save(_bitmapMemoryStream, ImageFormat.Bmp);
                // Bitmap.Save leaves the position at the end of the stream, so it is rewound
                // before BitmapImage reads from it.
                _bitmapMemoryStream.Seek(0, SeekOrigin.Begin);
                bitmapImage.StreamSource = _bitmapMemoryStream;
            }

            bitmapImage.EndInit();

            _imageEdit = new ImageEdit
            {
                IsReadOnly = true,
                Source = bitmapImage
            };

            // Images are centred instead of stretched, which overrides the Stretch value that
            // ViewLoaded set just before.
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;

            return _imageEdit;
        }

        /// <summary>
        /// Builds a read-only PDF viewer without command bar or thumbnails, and hooks key and zoom
        /// events for search and Scale. The viewer always reads from _myOpenStream; a file is
        /// copied into that stream in full first.
        /// </summary>
        PdfViewerControl CreatePdfViewerControl()
        {
            _pdfViewerControl = new PdfViewerControl
            {
                IsReadOnly = true,
                CommandBarStyle = CommandBarStyle.None,
                ThumbnailsViewerSettings = new PdfThumbnailsViewerSettings
                {
                    HideThumbnailsViewer = true
                }
            };

            _pdfViewerControl.KeyDown += PdfViewerControl_KeyDown;
            _pdfViewerControl.ZoomChanged += PdfViewerControl_ZoomChanged;

            if (_isOpenFile)
            {
                // The using declaration closes the file as soon as the copy finishes, so the
                // viewer works on the in-memory copy.
                using var fs = new FileStream(_openFileName, FileMode.Open, FileAccess.Read);
                fs.CopyTo(_myOpenStream);
            }

            // Needed on both paths: CopyTo leaves the position at the end, and a caller's stream
            // might have been moved after construction.
            _myOpenStream.Seek(0, SeekOrigin.Begin);

            _pdfViewerControl.DocumentSource = _myOpenStream;
            return _pdfViewerControl;
        }

        /// <summary>
        /// Builds a read-only rich-text viewer with both rulers hidden. Its events empty the
        /// context menu, open the search panel, remove built-in find shortcuts and report zoom
        /// changes.
        /// </summary>
        RichEditControl CreateRichEditControl()
        {
            _richEditControl = new RichEditControl
            {
                ReadOnly = true
            };

            _richEditControl.Options.VerticalRuler.Visibility = RichEditRulerVisibility.Hidden;
            _richEditControl.Options.HorizontalRuler.Visibility = RichEditRulerVisibility.Hidden;
            _richEditControl.PopupMenuShowing += RichEditControlPopupShowing;
            _richEditControl.KeyDown += RichEditControlKeyDown;
            _richEditControl.Loaded += RichEditControlLoaded;
            _richEditControl.ZoomChanged += RichEditControlZoomChanged;

            if (_isOpenFile)
            {
                // XML files are loaded as plain text, so the markup is shown literally instead of
                // being interpreted as a document format.
                if (_documentType == SupportedDocumentType.DocumentTypeXml)
                {
                    _richEditControl.LoadDocument(_openFileName, DocumentFormat.PlainText);
                }
                else
                {
                    _richEditControl.LoadDocument(_openFileName);
                }
            }
            else
            {
                DocumentFormat documentFormat;

                // Maps the stream's extension to a rich-edit format; for example ".xaml" becomes
                // PlainText, and any unlisted extension becomes Undefined.
                switch(_documentExtension)
                {
                    case ".docx":
                        documentFormat = DocumentFormat.OpenXml;
                        break;
                    case ".doc":
                        documentFormat = DocumentFormat.Doc;
                        break;
                    case ".odt":
                        documentFormat = DocumentFormat.OpenDocument;
                        break;
                    case ".txt":
                    case ".xml":
                    case ".xaml":
                        documentFormat = DocumentFormat.PlainText;
                        break;
                    default:
                        documentFormat = DocumentFormat.Undefined;
                        break;
                }

                _richEditControl.LoadDocument(_myOpenStream, documentFormat);
            }

            return _richEditControl;
        }

        /// <summary>
        /// Builds a read-only spreadsheet viewer that opens at the first sheet, has an empty
        /// context menu and reports zoom changes. A stream is loaded with a format chosen from its
        /// extension.
        /// </summary>
        SpreadsheetControl CreateSpreadsheetControl()
        {
            _spreadsheetControl = new SpreadsheetControl()
            {
                ReadOnly = true,
                ActiveSheetIndex = 0
            };

            _spreadsheetControl.PopupMenuShowing += SpreadsheetControl_PopupMenuShowing;
            _spreadsheetControl.Loaded += SpreadsheetControl_Loaded;
            _spreadsheetControl.ZoomChanged += SpreadsheetControl_ZoomChanged;

            if (_isOpenFile)
            {
                _spreadsheetControl.Document.LoadDocument(_openFileName);
            }
            else
            {
                DevExpress.Spreadsheet.DocumentFormat documentFormat;

                // Maps the stream's extension to a spreadsheet format; for example ".xltm" becomes
                // Xltm, and any unlisted extension becomes Undefined.
                switch(_documentExtension)
                {
                    case ".xlsx":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Xlsx;
                        break;
                    case ".xlsm":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Xlsm;
                        break;
                    case ".xls":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Xls;
                        break;
                    case ".xltx":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Xltx;
                        break;
                    case ".xltm":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Xltm;
                        break;
                    case ".xlt":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Xlt;
                        break;
                    case ".csv":
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Csv;
                        break;
                    default:
                        documentFormat = DevExpress.Spreadsheet.DocumentFormat.Undefined;
                        break;
                }

                _spreadsheetControl.LoadDocument(_myOpenStream, documentFormat);
            }

            return _spreadsheetControl;
        }

        /// <summary>
        /// Does nothing if the search text is empty or no PDF viewer exists. Otherwise it builds
        /// the search options from the current SearchText and option flags and passes them to the
        /// viewer's FindText on each call.
        /// </summary>
        void SearchInPdf()
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                return;
            }

            if (_pdfViewerControl == null)
            {
                return;
            }

            var parameter = new TextSearchParameter()
            {
                Text = SearchText,
                IsCaseSensitive = SearchIsCaseSensitive,
                WholeWord = SearchWholeWords
            };
            _pdfViewerControl.FindText(parameter);
        }

        /// <summary>
        /// Key handling for the search input box. Return and F3 search in whichever of the PDF or
        /// rich-text viewer exists, checking PDF first. Escape hides both search panels. Other keys
        /// and spreadsheet previews cause no action.
        /// </summary>
        void SearchInputKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.F3:
                    if (_pdfViewerControl != null)
                    {
                        SearchNextPdfCommand.Execute(null);
                    }
                    else if (_richEditControl != null)
                    {
                        SearchNextWordCommand.Execute(null);
                    }
                    break;
                case Key.Escape:
                    CloseSearchPanelCommand.Execute(null);
                    break;
            }
        }

        /// <summary>
        /// Finds the next rich-text match after the previous hit and selects it. When nothing is
        /// found after that hit, it searches again once from the top, so the search wraps around.
        /// </summary>
        void SearchInWord()
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                return;
            }

            if (_richEditControl == null)
            {
                return;
            }

            // Collapses the current selection to a zero-length range at its start, so the previous
            // hit no longer stays highlighted.
            _richEditControl.Document.Selection = _richEditControl.Document.CreateRange(_richEditControl.Document.Selection.Start, 0);

            SearchOptions searchOptions = SearchOptions.None;

            if (SearchIsCaseSensitive)
            {
                searchOptions |= SearchOptions.CaseSensitive;
            }

            if (SearchWholeWords)
            {
                searchOptions |= SearchOptions.WholeWord;
            }

            // Searches from the end of the previous hit to the end of the document. For example,
            // in a 100-character document whose last hit ended at 40, the range starts at 40 with
            // length 60. Without a previous hit, the whole document is searched.
            DocumentRange searchInRange = _lastSearchResultRange != null ? _richEditControl.Document.CreateRange(_lastSearchResultRange.End, _richEditControl.Document.Length - _lastSearchResultRange.End.ToInt()) : _richEditControl.Document.CreateRange(0, _richEditControl.Document.Length);

            ISearchResult searchResult = _richEditControl.Document.StartSearch(SearchText, searchOptions, SearchDirection.Forward, searchInRange);

            if (searchResult.FindNext())
            {
                DocumentRange resultRange = _richEditControl.Document.CreateRange(searchResult.CurrentResult.Start, searchResult.CurrentResult.Length);
                _richEditControl.Document.Selection = resultRange;

                _lastSearchResultRange = resultRange;
            }
            else if (_lastSearchResultRange != null)
            {
                _lastSearchResultRange = null;
                SearchInWord();
            }
        }

        /// <summary>
        /// Replaces the viewer with a centred text message.
        /// </summary>
        void ShowError(string errorText)
        {
            var textBlock = new TextBlock
            {
                Text = errorText
            };

            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;

            ViewerContent = textBlock;
        }

        /// <summary>
        /// Creates the viewer for the document type when the view has loaded. It sets the
        /// alignments to Stretch first so that viewer controls fill the tab; the image and error
        /// paths then change them to Center. Any exception from loading is shown to the user, and
        /// ViewerContent keeps its previous value.
        /// </summary>
        void ViewLoaded()
        {
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;

            try
            {
                switch(_documentType)
                {
                    case SupportedDocumentType.DocumentTypePdf:
                        ViewerContent = CreatePdfViewerControl();
                        break;
                    case SupportedDocumentType.DocumentTypeExcel:
                        ViewerContent = CreateSpreadsheetControl();
                        break;
                    case SupportedDocumentType.DocumentTypeWord:
                    case SupportedDocumentType.DocumentTypeXml:
                        ViewerContent = CreateRichEditControl();
                        break;
                    case SupportedDocumentType.DocumentTypeImage:
                        ViewerContent = CreateImageEdit();
                        break;
                    default:
                        ShowError(DocumentFileTabPreviewViewResource.UnknownFileType);
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Raises a change notification for Scale whenever the viewer's zoom changes; the rich-text
        /// and spreadsheet handlers below do the same.
        /// </summary>
        void PdfViewerControl_ZoomChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            RaisePropertyChanged(() => Scale);
        }

        void PdfViewerControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+F and F3 get past this check: the outer condition is false only for F with
            // Ctrl held, and the inner one lets F3 through.
            if (e.Key != Key.F || (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                if (e.Key != Key.F3)
                {
                    return;
                }
            }

            if (!(sender is PdfViewerControl))
            {
                return;
            }

            // Ctrl+F only opens the search panel; F3 also searches again when SearchText is not
            // empty.
            SearchControlVisible = true;

            if (e.Key == Key.F3 && !string.IsNullOrEmpty(SearchText))
            {
                SearchInPdf();
            }
        }

        /// <summary>
        /// Clearing the items leaves the context menu empty, so the read-only preview offers no
        /// editing commands.
        /// </summary>
        static void RichEditControlPopupShowing(object sender, PopupMenuShowingEventArgs e)
        {
            e.Menu.Items?.Clear();
        }

        void RichEditControlKeyDown(object sender, KeyEventArgs e)
        {
            // Same key filter as the PDF handler, so only Ctrl+F and F3 reach the rest of the
            // method.
            if (e.Key != Key.F || (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                if (e.Key != Key.F3)
                {
                    return;
                }
            }

            if (!(sender is RichEditControl))
            {
                return;
            }

            WordSearchControlVisible = true;

            if (e.Key == Key.F3 && !string.IsNullOrEmpty(SearchText))
            {
                SearchInWord();
            }
        }

        /// <summary>
        /// Removes the control's own bindings for Ctrl+F and F3, so that those keys are left to
        /// RichEditControlKeyDown and its search panel.
        /// </summary>
        void RichEditControlLoaded(object sender, RoutedEventArgs e)
        {
            if (_richEditControl == null)
            {
                return;
            }

            _richEditControl.RemoveShortcutKey(WinForms.Keys.F, WinForms.Keys.Control);
            _richEditControl.RemoveShortcutKey(WinForms.Keys.F3, WinForms.Keys.None);
        }

        void RichEditControlZoomChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Scale);
        }

        void SpreadsheetControl_PopupMenuShowing(object sender, DevExpress.Xpf.Spreadsheet.Menu.PopupMenuShowingEventArgs e)
        {
            e.Menu.Items.Clear();
        }

        /// <summary>
        /// Only Ctrl+F is removed here; no KeyDown handler is attached to the spreadsheet.
        /// </summary>
        void SpreadsheetControl_Loaded(object sender, RoutedEventArgs e)
        {
            _spreadsheetControl.RemoveShortcutKey(WinForms.Keys.F, WinForms.Keys.Control);
        }

        void SpreadsheetControl_ZoomChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Scale);
        }

        #endregion //Methods

        #region Disposable

        /// <summary>
        /// Releases the source stream, the viewer that was created with its event handlers
        /// unhooked, and the image resources. It then deletes the source file, but only for file
        /// previews created with deleteAfterClose. Each step checks for null, so a later call skips
        /// what was already released.
        /// </summary>
        public override void Dispose()
        {
            if (_myOpenStream != null)
            {
                _myOpenStream.Close();
                _myOpenStream.Dispose();
                _myOpenStream = null;
            }

            if (_pdfViewerControl != null)
            {
                // Closes the loaded PDF before the event handlers are removed and the reference is
                // dropped.
                _pdfViewerControl.CloseDocumentCommand.Execute(null);
                _pdfViewerControl.KeyDown -= PdfViewerControl_KeyDown;
                _pdfViewerControl.ZoomChanged -= PdfViewerControl_ZoomChanged;
                _pdfViewerControl = null;
            }

            if (_richEditControl != null)
            {
                _richEditControl.PopupMenuShowing -= RichEditControlPopupShowing;
                _richEditControl.KeyDown -= RichEditControlKeyDown;
                _richEditControl.Loaded -= RichEditControlLoaded;
                _richEditControl.ZoomChanged -= RichEditControlZoomChanged;
                _richEditControl.Dispose();
                _richEditControl = null;
            }

            if (_spreadsheetControl != null)
            {
                // Loading a new empty workbook replaces the previewed one in the control, because
                // the control itself is not disposed here.
                _spreadsheetControl.CreateNewDocument();
                _spreadsheetControl.PopupMenuShowing -= SpreadsheetControl_PopupMenuShowing;
                _spreadsheetControl.Loaded -= SpreadsheetControl_Loaded;
                _spreadsheetControl.ZoomChanged -= SpreadsheetControl_ZoomChanged;
                _spreadsheetControl = null;
            }

            if (_imageEdit != null)
            {
                // Only the stream path sets StreamSource; for a file-based image it is null and
                // this block is skipped.
                if (_imageEdit.Source is BitmapImage bitmapImage)
                {
                    if (bitmapImage.StreamSource != null)
                    {
                        bitmapImage.StreamSource?.Flush();
                        bitmapImage.StreamSource?.Close();
                        bitmapImage.StreamSource?.Dispose();
                        bitmapImage.StreamSource = null;
                    }
                }

                _imageEdit.Clear();
                _imageEdit = null;
            }

            _imageObject?.Dispose();
            _bitmap?.Dispose();
            _bitmapMemoryStream?.Dispose();

            // Stream previews and files opened without the delete flag end here, so no file is
            // removed.
            if (!_isOpenFile || !_deleteFileAfterClose)
            {
                return;
            }

            try
            {
                // A failed delete, for example because the file is locked, is only written to the
                // console and does not stop disposal.
                File.Delete(_openFileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #endregion //Disposable

        #region IDocumentBase

        /// <summary>
        /// These IDocumentBase members have no work to do for a preview.
        /// </summary>
        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// Returns the icon for the document's extension, taken from the file name or from the
        /// container's type. If the lookup throws for any reason, a generic document image is used
        /// instead.
        /// </summary>
        public ImageSource TabImage
        {
            get
            {
                try
                {
                    return SingletonFileIcons.GetInstance(App.Client.SessionId).GetIconForExtension(_isOpenFile ? Path.GetExtension(_openFileName): _documentExtension);
                }
                catch (Exception)
                {
                    return ImageResourceHelper.GetImageSource("ImageDocument");
                }
            }
        }

        /// <summary>
        /// Always null, because a preview is not tied to a document id.
        /// </summary>
        public string DocumentId => null;

        #endregion //IDocumentBase

        #region DocumentViewer properties

        /// <summary>
        /// Last zoom value set through Scale; the getter returns this field, not the viewer's own
        /// zoom.
        /// </summary>
        double _scale;

        /// <summary>
        /// Setting Scale applies the zoom to the first viewer that exists, checked in the order
        /// PDF, rich-text, spreadsheet. For an image or error content it only stores the value and
        /// raises the notification.
        /// </summary>
        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;

                if (_pdfViewerControl != null)
                {
                    _pdfViewerControl.ZoomFactor = _scale;
                }
                else if (_richEditControl != null)
                {
                    // The rich-text and spreadsheet views take a float zoom factor, so the double
                    // value is narrowed here.
                    _richEditControl.ActiveView.ZoomFactor = (float) _scale;
                }
                else if (_spreadsheetControl != null)
                {
                    _spreadsheetControl.ActiveView.ZoomFactor = (float) _scale;
                }

                RaisePropertyChanged(() => Scale);
            }
        }

        #endregion //DocumentViewer properties
    }
}
