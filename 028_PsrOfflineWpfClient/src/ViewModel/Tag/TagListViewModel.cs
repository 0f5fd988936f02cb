/*
 * Shows the session's tags, lets the user create, edit and delete them, and can close the window
 * with a choice of tags. TagListModel owns the tag list and the selection, and this class exposes
 * those same collections to the view and passes the model's property-change events through under
 * their own names. Most commands are built with CommandManager requery turned off, so their
 * enabled state is checked again only when the view runs SelectionChangedCommand after the
 * selection changes. New and edit open TagEditViewModel in a modal WinUIDialogWindow, and the
 * model's list is updated when that dialog reports back. The close callback gets false when the
 * user closes and true when the user takes the selected tags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using TelneNia.Utils;
using TelneNia.BindingObjects;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.Tag
{
    /// <summary>
    /// ViewModel for TagListWindow
    /// </summary>
    public class TagListViewModel : ViewModelBase, IDisposable
    {
        private readonly TagListModel _tagListModel;
        private readonly Action<bool> _close;
        private DelegateCommand _selectionChangedCommand;
        private DelegateCommand _newTagCommand;
        private DelegateCommand _editTagCommand;
        private DelegateCommand _deleteTagsCommand;
        private DelegateCommand _closeCommand;
        private DelegateCommand _useSelectedTagsCommand;

        /// <summary>
        /// Constructor
        /// </summary>
        public TagListViewModel(Action<bool> close, bool showTakeButton)
        {
            _close = close;
            _tagListModel = new TagListModel(App.Client.SessionId);
            // Subscribed for the lifetime of this object; Dispose removes the handler.
            _tagListModel.PropertyChanged += TagListModel_PropertyChanged;
            ShowTakeButton = showTakeButton;
        }

        /// <summary>
        /// Returns the model's own collections, so the view binds directly to the data the model
        /// changes.
        /// </summary>
        public LinkedObservableDictionary<Guid, TagBinding> TagList => _tagListModel.TagsList;

        public ObservableCollection<KeyValuePair<Guid, TagBinding>> SelectedTags => _tagListModel.SelectedTags;

        public bool ShowTakeButton { get; private set; }

        /// <summary>
        /// The final false argument turns off CommandManager requery, so CanExecute is only checked
        /// again when RaiseCanExecuteChanged is called.
        /// </summary>
        public DelegateCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new DelegateCommand(UpdateCommandCanExecute, false));

        public DelegateCommand NewTagCommand => _newTagCommand ?? (_newTagCommand = new DelegateCommand(() => EditTagInDialog(null), _tagListModel.UserCanAddTag));

        /// <summary>
        /// Double-click edits the tag when there is no take button; otherwise it takes the selected
        /// tags and closes.
        /// </summary>
        public DelegateCommand DoubleClickCommand => !ShowTakeButton ? EditTagCommand : TakeSelectedTagsCommand;

        /// <summary>
        /// Editing needs exactly one selected tag, while deleting needs at least one.
        /// </summary>
        public DelegateCommand EditTagCommand => _editTagCommand ?? (_editTagCommand = new DelegateCommand(EditTag, IsOneTagSelected, false));

        public DelegateCommand DeleteTagsCommand => _deleteTagsCommand ?? (_deleteTagsCommand = new DelegateCommand(DeleteTags, IsTagSelected, false));

        /// <summary>
        /// Enabled only when the owner supplied a close callback.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(CloseDialog, () => _close != null, false));

        public DelegateCommand TakeSelectedTagsCommand => _useSelectedTagsCommand ?? (_useSelectedTagsCommand = new DelegateCommand(TakeSelectedTags, () => ShowTakeButton && IsTagSelected(), false));
        
        /// <summary>
        /// Needed so multiselection properly invokes CommandCanExecute
        /// </summary>
        private void UpdateCommandCanExecute()
        {
            // Exactly these three commands depend on the selection, so only they are refreshed
            // here.
            EditTagCommand.RaiseCanExecuteChanged();
            DeleteTagsCommand.RaiseCanExecuteChanged();
            TakeSelectedTagsCommand.RaiseCanExecuteChanged();
        }
        
        /// <summary>
        /// Proxies <see cref="TagListModel" /> <see cref="INotifyPropertyChanged" />
        /// </summary>
        private void TagListModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised with the model's property name, so bindings on same-named properties of this
            // view model, such as TagList and SelectedTags, update as well.
            RaisePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Check if table has selected rows
        /// </summary>
        /// <returns>
        /// Returns true if a row has been selected
        /// </returns>
        private bool IsTagSelected() => SelectedTags != null && SelectedTags.Count > 0;

        private bool IsOneTagSelected() => SelectedTags != null && SelectedTags.Count == 1;

        /// <summary>
        /// Opens the tag edit dialog for selected tag
        /// </summary>
        private void EditTag()
        {
            // With one or more tags selected, the first selected tag is edited; with none, a
            // message asks the user to select one tag.
            if (SelectedTags.Count > 0)
            {
                EditTagInDialog(SelectedTags.FirstOrDefault().Value.Tag);
            }
            else
            {
                JalrotorMessageBoxHelper.ShowDialog(TagListViewResource.PleaseSelectOnlyOneTag, TagListViewResource.Tags, OptionWpfHelper.ApplicationUiScale);
            }
        }

        /// <summary>
        /// Opens the tag edit dialog
        /// </summary>
        /// <param name="tag">Tag that should be edited</param>
        /// <remarks>Tag should be null if Tag is new</remarks>

        private void EditTagInDialog(OmTag tag)
        {
            var dialog = new WinUIDialogWindow();

            // The callback runs for both save and close: it passes the saved tag, or null on
            // close, to UpdateTagList and then closes the window.
            var tagEditViewModel = new TagEditViewModel(tag, addedTag =>
            {
                _tagListModel.UpdateTagList(addedTag);
                dialog.Close();
            });

            // A null tag means a new tag, which picks the title for a new tag instead of the edit
            // title.
            dialog.Title = tag == null ? TagListViewResource.NewTag : TagListViewResource.EditTag;
            dialog.Content = tagEditViewModel;
            dialog.ShowDialog();

            // Disposed only after the modal ShowDialog call returns, once the edit dialog is
            // closed.
            tagEditViewModel.Dispose();
        }

        /// <summary>
        /// Opens deletion dialog for selected tags
        /// </summary>
        private void DeleteTags()
        {
            var tagString = TagListViewResource.SelectedTagDelete;
            var titleString = TagListViewResource.TagDelete;

            // When exactly one tag is selected, the singular message and title are used; otherwise
            // the plural ones are.
            if (_tagListModel.SelectedTags.Count == 1)
            {
                tagString = TagListViewResource.SelectedTagDeleteSingle;
                titleString = TagListViewResource.TagDeleteSingle;
            }

            JalrotorMessageBoxHelper.ShowDialog(tagString, titleString, MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, () =>
            {
                try
                {
                    // Runs as the callback passed to the confirmation box; a failed delete is
                    // shown to the user and is not thrown further.
                    _tagListModel.DeleteTags();
                }
                catch (Exception exception)
                {
                    ExceptionNotificationHelper.ShowMessage(exception);
                }
            });
        }
        
        private void CloseDialog()
        {
            _close(false);
        }

        /// <summary>
        /// Takes selected tags 
        /// </summary>
        private void TakeSelectedTags()
        {
            // Returns without closing when nothing is selected, so the owner is only told true
            // when tags are available to take.
            if (SelectedTags == null || SelectedTags.Count == 0)
            {
                return;
            }

            _close(true);
        }

        public IEnumerable<TagBinding> GetLastUsedTags => _tagListModel.GetLastUsedFilterTags;

        public void Dispose()
        {
            // The handler is removed before the model is disposed, so events raised while the
            // model is being disposed do not reach this view model.
            _tagListModel.PropertyChanged -= TagListModel_PropertyChanged;
            _tagListModel?.Dispose();
        }
    }
}
