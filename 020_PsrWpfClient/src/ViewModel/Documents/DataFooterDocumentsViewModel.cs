/*
 * Keeps the list of documents attached to one data record and carries out the user's actions on
 * that list. It loads the record's documents and adds new documents or links, or existing ones
 * picked in a search dialog. It also removes one or all entries and opens, edits or reveals the
 * selected entry. All list state lives in DataFooterDocumentsModel, and each command's can-execute
 * check reads the model's current selection. A selected document without a DocumentDataId counts
 * as a shortcut: it is opened in the default program or shown in the explorer instead of being
 * downloaded. The last chosen "new" action is kept in client settings and decides what NewCommand
 * and NewImage point to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.ViewModel.Documents
{
	public class DataFooterDocumentsViewModel : PsrViewModelBase, IDataFooterItem
	{
		/// <summary>
		/// The search view model gets DataSelected as its callback, so rows picked in the search
		/// dialog flow into Model.AddDocuments. LoadSettings runs last so that NewCommand and
		/// NewImage are set before any binding reads them.
		/// </summary>
		public DataFooterDocumentsViewModel(IDocumentOperations documentOperations) : base()
		{
			_documentOperations = documentOperations;
			Model = new DataFooterDocumentsModel();

			// Used only in OpenQuickDisplay, as a one-second guard against opening the quick view
			// again.
			_quickViewTimer = new System.Windows.Forms.Timer();

			_dataSearchViewModel = new DataSearchViewModel(JalrotorEntityObjectType.EntityObjectTypeDocument, DataSelected, true, true);
			_dataSearchViewModel.Initialize(false, false);

			LoadSettings();
		}

		public const double DocumentGridMinHeight = 120;
		private readonly IDocumentOperations _documentOperations;
		private DataSearchViewModel _dataSearchViewModel;
		private WpfUiWindowDialogService _searchWindow;
		private readonly System.Windows.Forms.Timer _quickViewTimer;
		private ImageSource _newImage;
		private string _newTitle;
		private PsrDelegateCommand _openSelectedDocumentCommand;
		private PsrDelegateCommand _openQuickDisplayCommand;
		private PsrDelegateCommand _openSearchDocumentCommand;
		private PsrDelegateCommand _documentNewCommand;
		private PsrDelegateCommand _linkNewCommand;
		private PsrDelegateCommand _removeSelectedDocumentCommand;
		private PsrDelegateCommand _removeAllDocumentsCommand;
		private PsrDelegateCommand _openSelectedDocumentFileCommand;
		private PsrDelegateCommand _editSelectedDocumentFileCommand;
		private PsrDelegateCommand _openSelectedDocumentInDefaultProgramCommand;
		private PsrDelegateCommand _showSelectedDocumentInExplorerCommand;
		private PsrDelegateCommand _documentDoubleClickCommand;
		private PsrDelegateCommand _refreshCommand;

		public DataFooterDocumentsModel Model { get; }
		public ImageSource NewImage
		{
			get => _newImage;
			set
			{
				_newImage = value;
				RaisePropertyChanged(() => NewImage);
			}
		}

		public string NewTitle
		{
			get => _newTitle;
			private set
			{
				_newTitle = value;
				RaisePropertyChanged(() => NewTitle);
			}
		}

		/// <summary>
		/// Each command is built on first access and cached in its field, so every binding gets the
		/// same instance.
		/// </summary>
		public PsrDelegateCommand OpenSelectedDocumentCommand => _openSelectedDocumentCommand ??= new PsrDelegateCommand(OpenSelectedDocument, IsDocumentSelected);

		public PsrDelegateCommand OpenQuickDisplayCommand => _openQuickDisplayCommand ??= new PsrDelegateCommand(OpenQuickDisplay, IsDocumentSelected);

		public PsrDelegateCommand OpenSearchDocumentCommand => _openSearchDocumentCommand ??= new PsrDelegateCommand(OpenSearchDocument);

		public PsrDelegateCommand DocumentNewCommand => _documentNewCommand ??= new PsrDelegateCommand(DocumentNew);

		public PsrDelegateCommand LinkNewCommand => _linkNewCommand ??= new PsrDelegateCommand(LinkNew);

		public PsrDelegateCommand RemoveSelectedDocumentCommand => _removeSelectedDocumentCommand ??= new PsrDelegateCommand(RemoveSelectedDocument, IsDocumentSelected);

		/// <summary>
		/// Can execute only when the model has a non-null, non-empty document list.
		/// </summary>
		public PsrDelegateCommand RemoveAllDocumentsCommand => _removeAllDocumentsCommand ??= new PsrDelegateCommand(RemoveAllDocuments, () => Model?.Documents != null && Model.Documents.Count > 0);

		/// <summary>
		/// Opening and editing the file need stored file data, so shortcuts are excluded; the two
		/// shortcut commands below use the opposite check.
		/// </summary>
		public PsrDelegateCommand OpenSelectedDocumentFileCommand => _openSelectedDocumentFileCommand ??= new PsrDelegateCommand(OpenSelectedDocumentFile, () => IsDocumentSelected() && !IsSelectedDocumentShortcut());

		public PsrDelegateCommand EditSelectedDocumentFileCommand => _editSelectedDocumentFileCommand ??= new PsrDelegateCommand(EditSelectedDocumentFile, () => IsDocumentSelected() && !IsSelectedDocumentShortcut());

		public PsrDelegateCommand OpenSelectedDocumentInDefaultProgramCommand => _openSelectedDocumentInDefaultProgramCommand ??= new PsrDelegateCommand(OpenSelectedDocumentInDefaultProgram, IsSelectedDocumentShortcut);

		public PsrDelegateCommand ShowSelectedDocumentInExplorerCommand => _showSelectedDocumentInExplorerCommand ??= new PsrDelegateCommand(ShowSelectedDocumentInExplorer, IsSelectedDocumentShortcut);

		public PsrDelegateCommand DocumentDoubleClickCommand => _documentDoubleClickCommand ??= new PsrDelegateCommand(DocumentDoubleClick, IsDocumentSelected);

		/// <summary>
		/// Set by LoadSettings to either LinkNewCommand or DocumentNewCommand, following the last
		/// "new" action the user chose.
		/// </summary>
		public PsrDelegateCommand NewCommand { get; set; }

		/// <summary>
		/// Reloads the list for the record the model already holds.
		/// </summary>
		public PsrDelegateCommand RefreshCommand => _refreshCommand ??= new PsrDelegateCommand(() => ChangeData(Model.Data), false);

		/// <summary>
		/// Exceptions are caught here, since they cannot reach the caller of an async void method.
		/// The finally block resets IsLoading even on the early return. UnfilteredDocuments is
		/// cleared before loading. If the load yields null, Documents keeps its previous contents
		/// and is not cleared.
		/// </summary>
		public async void ChangeData(JalrotorData data)
		{
			try
			{
				Model.IsLoading = true;

				Model.ChangeData(data);
				Model.SelectedDocument = null;

				Model.UnfilteredDocuments = null;
				Model.UnfilteredDocuments = await Model.LoadAsync(Model.LoadDocuments);

				if (Model.UnfilteredDocuments == null) return;

				Model.Documents.Clear();
				Model.Documents.AddRange(Model.UnfilteredDocuments);
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}
			finally
			{
				Model.IsLoading = false;
			}

		}

		public void FilterByOrganisationUnit(List<Guid> organisationUnitIds)
		{
		}


		private bool IsDocumentSelected()
		{
			return Model?.SelectedDocument != null;
		}

		private bool IsSelectedDocumentShortcut()
		{
			// A selected document whose DocumentDataId is null is treated as a shortcut.
			return Model?.SelectedDocument != null && Model?.SelectedDocument?.DocumentDataId == null;
		}

		/// <summary>
		/// Add selected data row to the list of documents
		/// </summary>
		/// <param name="selectedData"></param>
		private void DataSelected(IEnumerable<JalrotorData> selectedData)
		{
			// A null selection adds nothing, but the search window is still closed.
			if (selectedData != null)
			{
				Model.AddDocuments(selectedData.ToList());
			}

			_searchWindow?.Close();
		}

		/// <summary>
		/// Add new data row to the list of documents
		/// </summary>
		/// <param name="newDocuments"></param>
		private void AddFinished(List<JalrotorContainer> newDocuments)
		{
			try
			{
				// Passed as the completion callback to DocumentsAddViewModel; any error is shown
				// to the user instead of being thrown back into the add view.
				Model.AddDocuments(newDocuments);
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}
		}

		private void LoadSettings()
		{
			var settings = CurrentSession.GetSettings<ClientSettings>();
			// Any other stored value, including null, falls back to the new-document command and
			// its image.
			if (settings.LastDocumentNewAction == "NewLink")
			{
				NewCommand = LinkNewCommand;
				NewImage = ImageResourceHelper.GetImageSource("ImageLinkAdd");
				return;
			}

			NewCommand = DocumentNewCommand;
			NewImage = ImageResourceHelper.GetImageSource("ImageDocumentAdd");
		}

		private void OpenSelectedDocument()
		{
			// Without document operations or a selection there is nothing to open, so the command
			// quietly does nothing.
			if (_documentOperations == null) return;

			if (Model?.SelectedDocument == null) return;

			// Dataview -> Documents tab: load document entire view
			var newDocumenView = new DocumentEditViewModel(Model.SelectedDocument.Id, _documentOperations);
			_documentOperations.AddDocument(Model?.SelectedDocument.Name, Model.SelectedDocument.Name, newDocumenView);
		}


		private void OpenQuickDisplay()
		{
			// The timer starts before the selection check, so even a call with nothing selected
			// blocks further calls for the next 1000 ms. The Tick handler stops the timer, which
			// ends the block.
			if (_quickViewTimer.Enabled)
			{
				return;
			}

			_quickViewTimer.Interval = 1000;
			_quickViewTimer.Start();
			_quickViewTimer.Tick += delegate (object s, EventArgs e) { ((System.Windows.Forms.Timer)s).Stop(); };

			if (Model.SelectedDocument == null)
			{
				return;
			}

			// The preview view model is disposed when the using block ends, after
			// ShowQuickViewDialog returns.
			using (var quickViewModel = new DocumentPreviewViewModel(_documentOperations, true))
			{
				quickViewModel.ChangeData(Model.SelectedDocument);
				QuickViewHelper.ShowQuickViewDialog(quickViewModel, DataFooterViewResource.QuickDisplayHeaderText);
			}
		}

		private void OpenSearchDocument()
		{
			try
			{
				// The search runs before any window is created. If it throws, the error is shown
				// and the previous window reference stays untouched.
				_dataSearchViewModel.Search();
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
				return;
			}

			// Any earlier dialog service is disposed before a new one replaces it; DataSelected
			// closes the one currently shown.
			_searchWindow?.Dispose();
			_searchWindow = new WpfUiWindowDialogService();
			_searchWindow.ShowDialog(
				DataRightViewResource.Search,
				_dataSearchViewModel,
				OptionWpfHelper.ApplicationUiScale,
				DataSearchViewModel.GetSearchDialogOptions());
		}

		private void DocumentNew()
		{
			bool canAddDocuments;
			try
			{
				// Any exception from reading CanAddDocuments is shown and ends the command without
				// opening anything.
				canAddDocuments = Model.CanAddDocuments;
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
				return;
			}

			if (canAddDocuments)
			{
				DocumentsAddViewModel documentsAddViewModel = null;
				try
				{
					// Parent bindings are fetched again from the server for the current record.
					// The first binding whose parent is a group or user gets its ParentData
					// resolved and produces an add view model tied to Model.Data.Id. If no binding
					// matches, the plain add view model is created further down without a record
					// id.
					Model.Data.ParentDataBindings = DataBindingHelper.GetParentDataBindings(App.Client.SessionId, Model.Data.Id);

					foreach (var parentBinding in Model.Data.ParentDataBindings)
					{
						if (parentBinding.ParentDataType != JalrotorEntityObjectType.EntityObjectTypeGroup && parentBinding.ParentDataType != JalrotorEntityObjectType.EntityObjectTypeUser)
						{
							continue;
						}

						parentBinding.ParentData = Model.GetOrganisationUnitById(parentBinding.ParentDataId);
						documentsAddViewModel = new DocumentsAddViewModel(_documentOperations, AddFinished, false, [Model.Data.Id]);
						break;
					}
				}
				catch (Exception ex)
				{
					ExceptionNotificationHelper.ShowMessage(ex, true);
					return;
				}

				// The choice is saved and LoadSettings is run again, so NewCommand and NewImage
				// switch to the new-document variant.
				var settings = CurrentSession.GetSettings<ClientSettings>();
				settings.LastDocumentNewAction = "NewDocument";
				CurrentSession.SaveSettings();
				LoadSettings();

				documentsAddViewModel ??= new DocumentsAddViewModel(_documentOperations, AddFinished, false);
				_documentOperations.AddDocument(DocumentsModuleResource.DocumentNew, DocumentsModuleResource.DocumentNew, documentsAddViewModel, true);
				return;
			}

			// Reached only when CanAddDocuments is false; a warning is shown instead of opening
			// the add view.
			string language = App.Client.LoadSettings().Language;

			JalrotorMessageBoxHelper.ShowDialog(
				string.Format(JalrotorMessageBoxViewResource.CanNotAddRecords, language == "" ? DocumentListViewResource.FooterRibbonTabCategoryDocuments.ToLower() : DocumentListViewResource.FooterRibbonTabCategoryDocuments),
				JalrotorMessageBoxViewResource.Warning,
				MessageBoxButton.OK,
				MessageBoxImage.Warning,
				OptionWpfHelper.ApplicationUiScale);
		}

		private void LinkNew()
		{
			try
			{
				if (Model.CanAddDocuments)
				{
					// Unlike DocumentNew, the link add view model always receives the current
					// record's id, and no parent bindings are loaded.
					var documentsAddViewModel = new DocumentsAddViewModel(_documentOperations, AddFinished, true, [Model.Data.Id]);

					// Saving "NewLink" and rerunning LoadSettings makes NewCommand point to
					// LinkNewCommand from now on.
					var settings = CurrentSession.GetSettings<ClientSettings>();
					settings.LastDocumentNewAction = "NewLink";
					CurrentSession.SaveSettings();
					LoadSettings();

					_documentOperations.AddDocument(DocumentsModuleResource.DocumentNewLink, DocumentsModuleResource.DocumentNewLink, documentsAddViewModel, true);
				}
				else if (!Model.CanAddDocuments)
				{
					string message;
					if (App.Client.LoadSettings().Language == "")
					{
						message = string.Format(JalrotorMessageBoxViewResource.CanNotAddRecords, DocumentListViewResource.Link.ToLower());
					}
					else
					{
						message = string.Format(JalrotorMessageBoxViewResource.CanNotAddRecords, DocumentListViewResource.Link);
					}

					JalrotorMessageBoxHelper.ShowDialog(message, JalrotorMessageBoxViewResource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
				}
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}
		}

		private void RemoveSelectedDocument()
		{
			try
			{
				if (Model.SelectedDocument == null)
				{
					return;
				}

				// Removal happens only in the callback for the Yes answer. The callback reads
				// Model.SelectedDocument when it runs, and any failure inside Remove is reported
				// through the handler passed in.
				JalrotorMessageBoxHelper.ShowDialog(
					string.Format(DocumentListViewResource.DocumentFooterDeleteLinkQuestionMessage, Model.SelectedDocument.Name),
					DocumentListViewResource.DocumentFooterDeleteLinkQuestionTitle,
					MessageBoxButton.YesNo,
					MessageBoxImage.Question,
					OptionWpfHelper.ApplicationUiScale,
					() =>
					{
						Model.Remove(Model.SelectedDocument, ex => ExceptionNotificationHelper.ShowMessage(ex, true));
					});

			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}
		}

		private void RemoveAllDocuments()
		{
			if (Model.Documents.Count == 0)
			{
				return;
			}

			try
			{
				string message;

				// Only password and formular records have a confirmation text. Any other record
				// type throws, the catch below shows the error, and nothing is removed.
				switch (Model.Data.DataType())
				{
					case JalrotorEntityObjectType.EntityObjectTypePassword:
						message = DocumentListViewResource.DocumentFooterDeleteAllQuestionMessagePassword;
						break;
					case JalrotorEntityObjectType.EntityObjectTypeFormular:
						message = DocumentListViewResource.DocumentFooterDeleteAllQuestionMessageFormular;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				JalrotorMessageBoxHelper.ShowDialog(message
					, DocumentListViewResource.DocumentFooterDeleteAllQuestionTitle,
					MessageBoxButton.YesNo,
					MessageBoxImage.Question,
					OptionWpfHelper.ApplicationUiScale,
					() =>
					{
						// As with single removal, RemoveAll runs only after confirmation and
						// reports its errors through the given handler.
						Model.RemoveAll(ex => ExceptionNotificationHelper.ShowMessage(ex, true));
					});
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}
		}

		private void OpenSelectedDocumentFile()
		{
			// This repeats the can-execute check because the method may also be reached directly,
			// not only through a bound command.
			if (IsSelectedDocumentShortcut())
			{
				return;
			}

			// The user is notified before the download starts, since DownloadAndOpen first has to
			// fetch the file.
			PsrNotificationHelper.ShowNotification(Model.SessionId, PsrAction.DocumentDownload, PsrActionType.Document, DocumentsModuleResource.DocumentsFileDownloading);
			DocumentsHelper.DownloadAndOpen(Model.SelectedDocument);
		}

		private void EditSelectedDocumentFile()
		{
			if (IsSelectedDocumentShortcut())
			{
				return;
			}

			PsrNotificationHelper.ShowNotification(Model.SessionId, PsrAction.DocumentDownload, PsrActionType.Document, DocumentsModuleResource.DocumentsFileDownloading);
			DocumentsHelper.DownloadAndOpen(Model.SelectedDocument, false);
		}

		private void OpenSelectedDocumentInDefaultProgram()
		{
			// Only shortcuts have a path the default program can open, so stored documents are
			// ignored here.
			if (!IsSelectedDocumentShortcut())
			{
				return;
			}

			try
			{
				DocumentsHelper.OpenInDefaultProgram(Model.SelectedDocument);
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}
		}

		private void ShowSelectedDocumentInExplorer()
		{
			if (!IsSelectedDocumentShortcut())
			{
				return;
			}

			DocumentsHelper.ShowDocumentInExplorer(Model.SelectedDocument);
		}

		private void DocumentDoubleClick()
		{
			if (!IsDocumentSelected())
			{
				return;
			}

			// A double-click sends shortcuts to the default program and stored documents to the
			// edit path, going through the command objects rather than calling the methods
			// directly.
			if (IsSelectedDocumentShortcut())
			{
				OpenSelectedDocumentInDefaultProgramCommand.Execute(null);
			}
			else
			{
				EditSelectedDocumentFileCommand.Execute(null);
			}
		}

		/// <summary>
		/// The search view model and dialog service are disposed and nulled, and Model is disposed
		/// last because it is read-only and owned by this instance.
		/// </summary>
		public override void Dispose()
		{
			_dataSearchViewModel?.Dispose();
			_dataSearchViewModel = null;

			_searchWindow?.Dispose();
			_searchWindow = null;

			Model.Dispose();
		}
	}
}
