/*
 * Backs a dialog that lists tags and lets the user create, edit, delete, copy or pick them.
 * TagListModel holds the tag dictionary and the current selection, and its property changes are
 * re-raised here under the same names. Edit and new both open a modal TagEditViewModel dialog
 * whose callback updates the list and closes the window. Delete asks for confirmation and then
 * runs a progress task over the selected tags. The close callback receives true when the selection
 * is taken and false on a plain close. ReadOnlyMode is worked out once from two options and is
 * checked inside the edit, new and delete methods themselves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using JalrotorClipboardLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using PsrClientLayer.Utils;
using AlleLio;

namespace PsrWpfClient.ViewModel.Tag
{
	public class TagListViewModel : PsrViewModelBase
	{
		private readonly TagListModel _tagListModel;
		private readonly Action<bool> _close;
		private bool _readOnlyMode;

		public TagListViewModel(Action<bool> close, bool showTakeButton)
			: base()
		{
			_close = close;
			_tagListModel = new TagListModel();
			_tagListModel.ResetTagUsagesLoaded();
			_tagListModel.PropertyChanged += TagListModel_PropertyChanged;

			ShowTakeButton = showTakeButton;

			var canEdit = OptionWpfHelper.GetBoolOption("UserRightOptionManageTags");
			var useLightClient = OptionWpfHelper.GetBoolOption("UseLightClient");
			// Uses the non-short-circuit OR, so both options are always read. For example, canEdit
			// true and useLightClient false gives false, which leaves editing enabled; either a
			// missing manage right or the light client makes the list read-only.
			ReadOnlyMode = !canEdit | useLightClient;
		}

		public LinkedObservableDictionary<Guid, TagBinding> TagList { get => _tagListModel.TagsList; }
		public ObservableCollection<KeyValuePair<Guid, TagBinding>> SelectedTags => _tagListModel.SelectedTags;

		public bool ShowTakeButton { get; }

		public bool ReadOnlyMode
		{
			get => _readOnlyMode;
			set => SetProperty(ref _readOnlyMode, value, () => ReadOnlyMode);
		}

		#region Commands

		private PsrDelegateCommand _selectionChangedCommand;
		/// <summary>
		/// Runs UpdateCommandCanExecute whenever it executes, which refreshes the enabled state of
		/// edit, delete and take.
		/// </summary>
		public PsrDelegateCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new PsrDelegateCommand(UpdateCommandCanExecute, false));

		private PsrDelegateCommand _newTagCommand;
		public PsrDelegateCommand NewTagCommand => _newTagCommand ?? (_newTagCommand = new PsrDelegateCommand(()=>EditTagInDialog(null), _tagListModel.UserCanAddTag, useCommandManager: false));

		/// <summary>
		/// Evaluated on every read: without a take button a double-click edits the tag, otherwise
		/// it takes the selection.
		/// </summary>
		public PsrDelegateCommand DoubleClickCommand => !ShowTakeButton ? EditTagCommand : TakeSelectedTagsCommand;

		private PsrDelegateCommand _editTagCommand;
		public PsrDelegateCommand EditTagCommand => _editTagCommand ?? (_editTagCommand = new PsrDelegateCommand(EditTag, IsOneTagSelected, useCommandManager: false));

		private PsrDelegateCommand _deleteTagsCommand;
		public PsrDelegateCommand DeleteTagsCommand => _deleteTagsCommand ?? (_deleteTagsCommand = new PsrDelegateCommand(DeleteTags, IsTagSelected, useCommandManager: false));

		private PsrDelegateCommand _closeCommand;
		/// <summary>
		/// Disabled when no close callback was supplied.
		/// </summary>
		public PsrDelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new PsrDelegateCommand(CloseDialog, () => _close != null, useCommandManager: false));

		private PsrDelegateCommand _useSelectedTagsCommand;
		public PsrDelegateCommand TakeSelectedTagsCommand => _useSelectedTagsCommand ?? (_useSelectedTagsCommand = new PsrDelegateCommand(TakeSelectedTags, () => ShowTakeButton && IsTagSelected(), useCommandManager: false));
		#endregion

		#region CommandMethods

		private PsrDelegateCommand _copyNameCommand;
		public PsrDelegateCommand CopyNameCommand => _copyNameCommand ?? (_copyNameCommand = new PsrDelegateCommand(CopyName, () => _tagListModel.SelectedTags.Count == 1, useCommandManager: false));

		#endregion

		private void UpdateCommandCanExecute()
		{
			EditTagCommand.RaiseCanExecuteChanged();
            DeleteTagsCommand.RaiseCanExecuteChanged();
            TakeSelectedTagsCommand.RaiseCanExecuteChanged();
        }

		private void TagListModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Forwards the model's property name unchanged, so only bindings whose path matches
			// that name are refreshed.
			RaisePropertyChanged(e.PropertyName);
		}

		private bool IsTagSelected()
		{
			return SelectedTags != null && SelectedTags.Count > 0;
		}

		private bool IsOneTagSelected()
		{
			return SelectedTags != null && SelectedTags.Count == 1;
		}

		private void EditTag()
		{
			if (ReadOnlyMode)
				return;

			// Runs with any non-empty selection and uses the first entry when more than one tag is
			// selected.
			if (SelectedTags.Count > 0)
			{
				// A clone is handed to the dialog so edits only reach the listed tag through
				// UpdateTagList after a successful save.
				EditTagInDialog(SelectedTags.FirstOrDefault().Value.Tag.Clone());
			}
			else
			{
				JalrotorMessageBoxHelper.ShowDialog(TagListViewResource.PleaseSelectOnlyOneTag, TagListViewResource.Tags, OptionWpfHelper.ApplicationUiScale);
			}
		}

		private void EditTagInDialog(JalrotorTag tag)
		{
		    if (ReadOnlyMode) return;
            WinUIDialogWindow dialog = new WinUIDialogWindow();
            TagEditViewModel viewModel = new TagEditViewModel(tag, // Copy from single select bind variable
                addedTag =>
                {
                    // On close the dialog passes null, and that null still reaches UpdateTagList
                    // before the window closes.
                    _tagListModel.UpdateTagList(addedTag);
                    dialog.Close();
                });

            // A null tag means a new tag is being created.
            dialog.Title = tag == null ? TagListViewResource.NewTag : TagListViewResource.EditTag;
		    dialog.Content = viewModel;
		    // Blocks until the dialog closes, so the view model is disposed only after the user
		    // has finished.
		    dialog.ShowDialog();
		    viewModel.Dispose();
        }

		private void DeleteTags()
		{
			if (ReadOnlyMode)
				return;

			var deleteMessageText = TagListViewResource.SelectedTagDelete;
			var deleteMessageHeader = TagListViewResource.TagDelete;

			// Exactly one selected tag switches to the singular message and header.
			if (_tagListModel.SelectedTags.Count == 1)
			{
				deleteMessageText = TagListViewResource.SelectedTagDeleteSingle;
				deleteMessageHeader = TagListViewResource.TagDeleteSingle;
			}

			JalrotorMessageBoxHelper.ShowDialog(deleteMessageText, deleteMessageHeader, MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, () =>
			{
				try
				{
					// Copied to a list first so the task works on a fixed set, independent of any
					// later change to the selection.
					var selectedTags = _tagListModel.SelectedTags.Select(t => t.Value.Tag).ToList();
							
					// The delegate deletes one tag per call through the model; the error title for
					// failed items is fixed to the deleting-error text.
					RunMultiProgressTask(TagListViewResource.DeletingTagsTaskName, PsrAction.Delete
																 , PsrActionType.Tag, selectedTags, (jalrotorTag, progress) =>
																	  {
                                                                          _tagListModel.DeleteTag(jalrotorTag);
																	  }
																 , new ProgressMultiTaskBehaviour<JalrotorTag>
																	  {
																		  DataErrorTitleSelector = (errors) => TagListViewResource.ErrorDeleting,
																		  ErrorListShowDataNameOnSingleError = true,
																	  });
				}
				catch (Exception e)
				{
					// Shows exceptions raised while building the list or starting the task.
					ExceptionNotificationHelper.ShowMessage(e, true);
				}

			});
		}

		private void CloseDialog()
		{
			_close.Invoke(false);
		}

		private void TakeSelectedTags()
		{
			// Repeats the CanExecute check so a direct call with nothing selected does nothing.
			if (SelectedTags == null || SelectedTags.Count == 0)
				return;

			_close(true);
		}

		/// <summary>
		/// Returns N last used tags.
		/// </summary>
		public IEnumerable<TagBinding> GetLastUsedTags => SingletonTagsList.GetInstance(_tagListModel.SessionId).GetLastUsedFilterTags;

		private void CopyName()
		{
			var tag = _tagListModel.SelectedTags.FirstOrDefault();
			// On an empty selection FirstOrDefault returns a default pair whose Value is null, so
			// nothing is copied.
			if (tag.Value != null)
			{
                // The option value is passed straight to the clipboard helper on each copy.
                var bypassClipboardHistory = OptionWpfHelper.GetBoolOption("BypassWindowsClipboardHistory");
				ClipboardHelper.CopyToClipboard(tag.Value.Tag.Name, bypassClipboardHistory);
			}
		}
		
		public override void Dispose()
		{
			// The handler is unhooked first so the model can no longer call back into this view
			// model during or after its disposal.
			_tagListModel.PropertyChanged -= TagListModel_PropertyChanged;
			_tagListModel?.Dispose();

	    }
	}
}
