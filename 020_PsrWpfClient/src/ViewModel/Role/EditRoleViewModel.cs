using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using PsrClientLayer;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Notifications;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.Role
{
    /// <summary>
    /// Viewmodel for the edit role view
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupEdit", "GroupActions", "GroupRights")]
    public class EditRoleViewModel : PsrViewModelBase, IDocumentBase
    {
        #region Fields

        /// <summary>
        /// IDocumentOperations
        /// </summary>
        private readonly IDocumentOperations _documentOperations;

        /// <summary>
        /// Property IsFooterVisible
        /// </summary>
        private bool _isFooterVisible;

        /// <summary>
        /// Footer view model
        /// </summary>
        private DataFooterViewModel _dataFooterViewModel;

        /// <summary>
        /// Set focus
        /// </summary>
        private bool _setFocus;

        /// <summary>
        /// Scale
        /// </summary>
        private double _scale = 100d;

        #endregion

        #region ConstructorStatement

        private EditRoleViewModel(RoleModel roleModel, IDocumentOperations documentOperations) : base()
        {
            // A null model is treated as a new, empty role.
            this.Model = roleModel ?? new RoleModel();
            // When write rights are lost, edits are discarded without a prompt and the tab stays
            // open whatever the close-after-discard option says.
            this.Model.DataRightWriteLost = DataRightWriteLost;
            this.Model.CheckRights();

            // add viewmodel data to document options
            if (this.Model?.Role != null)
                AddTabDocumentOptions(this.Model.Role.Id, documentOperations);

            this.Model.PropertyChanged += OnModelPropertyChanged;
            // Any change to the role's data marks the document as edited, unless the tab is
            // read-only.
            this.Role.PropertyChanged += Role_PropertyChanged;

            // Create header
            var header = (this.Model.Role?.Id ?? Guid.Empty) == Guid.Empty
                ? new JalrotorRole() { RoleName = EditRoleViewResource.NewRole, TimeStamp = DateTime.Now }
                : this.Role;

            DataHeaderViewModel = new DataHeaderViewModel(false, documentOperations);
            DataHeaderViewModel.ChangeData(header);

            // Set connecting document service
            _documentOperations = documentOperations;

            // Start editing when user can and the option EditTabAfterOpening is set
            if (Model.UserCanEdit && OptionWpfHelper.EditTabAfterOpening)
                EditRole();

            // Lets the tab lock itself when this role is removed elsewhere. OnRoleRemoved ignores
            // every other role.
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorRole>(OnRoleRemoved);

            // The tab image depends on the role, so it is refreshed once the model is in place.
            this.RaisePropertyChanged(() => TabImage);
        }

        /// <summary>
        /// Update the view model with the given role
        /// </summary>
        /// <param name="roleId">Role id</param>
        /// <param name="documentOperations">IDocumentOperations</param>
        public EditRoleViewModel(Guid roleId, IDocumentOperations documentOperations) : this(new RoleModel(App.Client.SessionId, roleId), documentOperations)
        {
        }


        /// <summary>
        /// Updates the view model with a new role
        /// </summary>
        /// <param name="documentOperations">IDocumentOperations</param>
        public EditRoleViewModel(IDocumentOperations documentOperations) : this(new RoleModel(), documentOperations)
        {
        }

        #endregion

        #region CommandStatement

        #region SaveRoleCommand

        /// <summary>
        /// Save command
        /// </summary>
        [PsrRibbonItem("GroupEdit", "Save", "ImageRoleCheck", 0, true, KeyGesture = "CTRL+S")]
        public void SaveRole()
        {
            try
            {
                // Detached while saving so that values the model writes back onto the role don't
                // mark the tab as edited. It is reattached only after a save that succeeds.
                this.Role.PropertyChanged -= Role_PropertyChanged;

                // The expiry date goes through LocalEndOfDay before the model saves it, so the
                // date the user picked is what gets stored, not the time of day it was set.
                this.Role.ValidTimeStamp = this.Role.ValidTimeStamp.LocalEndOfDay();
                this.Model.SaveRole();

                this.Role.PropertyChanged += Role_PropertyChanged;
                // The save succeeded, so the tab leaves the editing state. A failed save jumps to
                // the catch block, and the tab stays marked as edited.
                IsRoleChanged = false;
                UpdateCommandCanExecute();
                CreateDataFooter();
                DataHeaderViewModel.ChangeData(Model.Role);
                DataFooterViewModel?.ChangeData(Model.Role);

                Rename($"{this.Role.RoleName}", $"{this.Role.RoleName}");

                if (OptionWpfHelper.CloseTabAfterSaving)
                    Close();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);

                // Only this service exception code marks the document as not active. Every other
                // error only shows the message and leaves the tab as it is.
                if (ex is JalrotorExceptionLib.JalrotorException jalrotorException && jalrotorException.ExceptionCode == JalrotorExceptionLib.JalrotorExceptionCode.DBItemNotActive)
                {
                    _documentOperations.SetDataNotActive(this, true);
                }
            }
        }

        #endregion

        #region EditRoleCommand

        /// <summary>
        /// Edit command
        /// </summary>
        [PsrRibbonItem("GroupEdit", "Edit", "ImageRoleEdit")]
        public void EditRole()
        {
            Model.EditRole();
            UpdateCommandCanExecute();
            if (!Model.IsNewRole)
                Rename($"{this.Role.RoleName}", string.Format(EditRoleViewResource.RoleEditTitle, this.Role.RoleName));
        }

        #endregion

        #region DiscardCommand

        /// <summary>
        /// Discard command
        /// </summary>
        [PsrRibbonItem("GroupEdit", "Discard", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            DiscardChanges(false);
        }


        #endregion

        #region CloseCommand

        /// <summary>
        /// Close command
        /// </summary>
        [PsrRibbonItem("GroupEdit", "Close", "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
        public void Close()
        {
            if (_documentOperations == null)
            {
                DebugHelper.AddDebugEntry("EditRoleViewModel => Closing not possible because the DocumentOperations are null!", PrisaRio.PsrTraceCategories.WpfAndUi);
                return;
            }

            _documentOperations.CloseDocument(this);
        }

        #endregion

        #region OpenNotifyTriggerViewCommand

        /// <summary>
        /// Command to open the notification view
        /// </summary>
        [PsrRibbonItem(group: "GroupActions", name: "Notify", "ImageNotificationMulti", 0)]
        public void OpenNotifyTriggerView()
        {
            if (Role == null)
                return;

            using (var wnd = new WpfUiWindowDialogService())
            using (var notifyTriggerConfigVM = new NotificationConfigViewModel(saved => wnd.Close(), Role))
            {
                // If there are no trigger bindings, no dialog is shown. The using blocks still
                // dispose the window and the view model.
                if (notifyTriggerConfigVM.NotifyTriggerBindings.Count == 0)
                    return;

                wnd.ShowDialog(NotifyTriggerConfigViewResource.Notifications, notifyTriggerConfigVM, OptionWpfHelper.ApplicationUiScale, notifyTriggerConfigVM.NotificationDialogOptions);
            }
        }

        #endregion

        #region ShowRightsCommand

        /// <summary>
        /// Command to display the rights view
        /// </summary>
        [PsrRibbonItem("GroupRights", "Rights", "ImageReleaseMulti")]
        public void ShowRights()
        {
            // Rights need a role that exists on the server. This matches ShowRightsEnabled.
            if (Model.IsNewRole)
                return;

            var displayRightViewModel = new DataRightViewModel(Model.Role, _documentOperations);
            _documentOperations.AddDocument(DataRightModel.GetDisplayName(Model.Role), DataRightModel.GetDisplayHeader(Model.Role), displayRightViewModel);
        }

        #endregion

        #region ShowUserRightsCommand

        /// <summary>
        /// Command to display the user rights view
        /// </summary>
        [PsrRibbonItem("GroupRights", "UserRights", "ImageOrganisationUnitUserMulti", 1)]
        public void ShowUserRights() => _documentOperations?.ShowOptions(Role, true, new List<JalrotorOptionGroup> { JalrotorOptionGroup.OptionGroupUserRights }, EditRoleViewResource.UserRights);

        #endregion
        #endregion

        #region Command Function Statement

        #region SaveRoleCommand

        /// <summary>
        /// Determines whether 'Save' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? SaveRoleEnabled()
        {
            // A null result hides the command. Save is offered only while editing, and is enabled
            // only if the user can edit.
            return this.Model.IsReadonly ? (bool?)null : this.Model.UserCanEdit;
        }

        #endregion

        #region EditRoleCommand

        /// <summary>
        /// Determines whether 'Edit' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? EditRoleEnabled()
        {
            // This is the inverse of Save: Edit is offered only while read-only.
            return this.Model.IsReadonly ? this.Model.UserCanEdit : (bool?)null;
        }
        #endregion

        #region DiscardCommand

        /// <summary>
        /// Determines whether 'Discard' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? DiscardEnabled()
        {
            return this.Model.IsReadonly ? (bool?) null : this.Model.UserCanEdit;
        }

        #endregion

        #region CloseCommand

        /// <summary>
        /// Determines whether 'Close' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? CloseEnabled()
        {
            // Close is offered only in read-only mode, and then it is always enabled. While
            // editing, Discard takes its place.
            return this.Model.IsReadonly ? true : (bool?) null;
        }

        #endregion

        #region OpenNotifyTriggerViewCommand

        /// <summary>
        /// Determines whether 'OpenNotifyTriggerView' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? OpenNotifyTriggerViewEnabled()
        {
            // Without the notification module the command is hidden rather than disabled.
            if (!LicenseWpfHelper.ModuleNotificationSystem)
                return null;

            // A new role has no server id yet, so there is nothing to attach notifications to.
            return !this.Model.IsNewRole;
        }
        #endregion

        #region ShowRightsCommand

        /// <summary>
        /// Determines whether 'ShowRights' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? ShowRightsEnabled()
        {
            return !this.Model.IsNewRole;
        }

        #endregion

        #region ShowUserRightsCommand

        /// <summary>
        /// Determines whether 'ShowUserRights' command can be executed
        /// </summary>
        /// <returns>null if Command is not available</returns>
        public bool? ShowUserRightsEnabled()
        {
            return !this.Model.IsNewRole;
        }

        #endregion
        #endregion
        
        #region Properties

        /// <summary>
        /// Tab view image
        /// </summary>
        public ImageSource TabImage => Application.Current.FindResource(this.Role?.GetImageName() ?? "ImageRoleMulti") as ImageSource;

        /// <summary>
        /// Check if data is available
        /// </summary>
        public bool DataAvailable => this.Model != null && this.Model.DataAvailable();

        /// <summary>
        /// Current zoom value
        /// </summary>
        public double Scale
        {
            get => this._scale; set
            {
                this._scale = value;
                RaisePropertyChanged(() => Scale);
            }
        }

        /// <summary>
        /// value to tell that the role was changed
        /// </summary>
        private bool IsRoleChanged
        {
            // There is only a setter: the editing state lives in the document service, which uses
            // it for the close prompt in DiscardChanges.
            set => _documentOperations.SetDocumentEditingState(this, value);
        }

        /// <summary>
        /// If the data is readonly, this bool is set to true
        /// </summary>
        public bool IsReadonly => this.Model.IsReadonly;

        /// <summary>
        /// Gets the role
        /// </summary>
        public JalrotorRole Role => this.Model.Role;

        /// <summary>
        /// Gets a bool value to indicate whether the footer view should be shown
        /// </summary>
        public bool IsFooterVisible
        {
            get => _isFooterVisible; 
            private set
            {
                _isFooterVisible = value;
                RaisePropertyChanged(() => IsFooterVisible);
            }
        }

        /// <summary>
        /// Gets the header view model
        /// </summary>
        public DataHeaderViewModel DataHeaderViewModel { get; }

        /// <summary>
        /// Gets the footer view model
        /// </summary>
        public DataFooterViewModel DataFooterViewModel
        {
            get => _dataFooterViewModel;
            private set
            {
                _dataFooterViewModel = value;
                this.RaisePropertyChanged(() => DataFooterViewModel);
            }
        }

        /// <summary>
        /// Gets or sets a bool value to indicate whether using the expiration date
        /// </summary>
        public bool UseExpirationDate
        {
            get => this.Role.ValidTimeStamp.HasValue;
            // Turning the option on sets the expiry to one year from now, so on 10 March it
            // becomes 10 March of the next year. Turning it off clears the date.
            set => this.Role.ValidTimeStamp = value ? (DateTime?)DateTime.Now.AddYears(1) : null;
        }

        /// <summary>
        /// Gets the document id. Each viewmodel type that has the same id will be not opened twice. This allows e.g. only one role edit tab to be open at one point in time.
        /// </summary>
        public string DocumentId => (this.Role == null || this.Role.Id == Guid.Empty) ? null : $"{GetType()}{Convert.ToString(this.Role.Id)}";

        /// <summary>
        /// Gets the role model
        /// </summary>
        public RoleModel Model { get; }

        /// <summary>
        /// Gets a bool value to indicate whether the user can add a new tag
        /// </summary>
        public bool UserCanAddTag => Model.UserCanAddTag();

        /// <summary>
        /// Gets or sets a bool value to indicate that the control will be focused
        /// </summary>
        public bool SetFocus
        {
            get => _setFocus; set => SetProperty(ref _setFocus, value);
        }


        #endregion

        /// <summary>
        /// Prepares the document
        /// </summary>
        public bool Prepare() => true;

        /// <summary>
        /// Is called when the data right write was lost
        /// </summary>
        private void DataRightWriteLost() => DiscardChanges(true, true);

        /// <summary>
        /// Is called when the document should be initialized
        /// </summary>
        public void Initialize()
        {
            // An existing role that comes back with an empty id counts as not loaded and shows the
            // no-access view. A new role keeps its empty id.
            if (this.Model?.Role == null || (!Model.IsNewRole && this.Model.Role.Id == Guid.Empty))
            {
                _documentOperations.ShowNoAccessView(this, true);
            }
            // Create data footer
            else if (!Model.IsNewRole)
                CreateDataFooter();

            // Focus is requested only when the tab opens in edit mode.
            if (Model?.IsReadonly == false)
                SetFocus = true;
        }

        /// <summary>
        /// Is called when the active state has been changed
        /// </summary>
        /// <param name="isActive"></param>
        public void ActiveChanged(bool isActive)
        {
            // Not used
        }
        
        /// <summary>
        /// Change the document name and header
        /// </summary>
        /// <param name="newDisplayName">new tab name</param>
        /// <param name="newDisplayHeader">new header name</param>
        private void Rename(string newDisplayName, string newDisplayHeader)
        {
            if (_documentOperations == null)
            {
                DebugHelper.AddDebugEntry("EditRoleViewModel => Renaming not possible because the DocumentOperations are null!", PrisaRio.PsrTraceCategories.WpfAndUi);
                return;
            }

            _documentOperations.RenameDocument(this, newDisplayName, newDisplayHeader);
            
            if (Role != null)
                DataHeaderViewModel?.ChangeData(this.Role);
        }

        /// <summary>
        /// Updates the input handler property when the underlying model changes.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">PropertyChanged args</param>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every model property name is forwarded, because this view model exposes model values
            // such as IsReadonly under the same names.
            this.RaisePropertyChanged(e.PropertyName);

            // Only a replaced role object needs a new tab name and header.
            if (!e.PropertyName.Equals(nameof(Model.Role)))
                return;

            Rename($"{this.Role.RoleName}", $"{this.Role.RoleName}");
            DataHeaderViewModel?.ChangeData(Role);
        }

        /// <summary>
        /// Called when the role data was changed
        /// </summary>
        private void Role_PropertyChanged(object sender, PropertyChangedEventArgs e) => IsRoleChanged = !IsReadonly;

        #region DataFooterStatement

        /// <summary>
        /// Creates the data footer
        /// </summary>
        private void CreateDataFooter()
        {
            // The old footer is disposed before it is replaced or removed, so it is released even
            // when the option now hides the footer.
            DataFooterViewModel?.Dispose();
            
            // First get the option for displaying the data footer
            IsFooterVisible = OptionWpfHelper.GetBoolOption("DisplayFooterArea", false, false, false);

            // If the footer should not be visible, leave the function
            if (!IsFooterVisible)
            {
                // When the footer is hidden, the footer view model is null. Callers use ?. on it
                // for this reason.
                DataFooterViewModel = null;
                return;
            }

            DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.UserGroup, _documentOperations);
            DataFooterViewModel.Initialize();
            DataFooterViewModel.ChangeData(Role);
        }

        #endregion

        #region DataTagsChangedCommand

        /// <summary>
        /// The data tags changed command.
        /// </summary>
        private PsrDelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;

        /// <summary>
        /// Contains all data tag changes.
        /// </summary>
        public PsrDelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand => _dataTagsChangedCommand ?? (_dataTagsChangedCommand = new PsrDelegateCommand<TagControlItemsChangedEventArgs>(this.DataTagsChanged, x => this.Role != null));

        /// <summary>
        /// The data tags have been changed.
        /// </summary>
        /// <param name="e">The event arguments</param>
        private void DataTagsChanged(TagControlItemsChangedEventArgs e)
        {
            if (this.Role.DataTags == null)
                return;

            // The tag list is rebuilt from all current tag items, not just the changed ones. Each
            // entry links the tag back to this role.
            var dataTags = e.AllTagItems.OfType<JalrotorTag>().Select(tagItem => new JalrotorDataTag { TagId = tagItem.Id, Tag = tagItem, DataId = this.Role.Id, Data = this.Role }).ToList();

            this.Role.DataTags = dataTags;

            try
            {
                // In read-only mode a tag change is saved at once. While editing, tags stay on the
                // role and go out with the next Save, and a new role is never saved from here.
                if (!Model.IsNewRole && IsReadonly)
                    Model.SaveRole();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        /// <summary>
        /// Disables view, if the underlying role was removed
        /// </summary>
        private void OnRoleRemoved(JalrotorRole removedRole)
        {
            // Ignores removals of other roles and of roles without an id.
            if (this.Role == null ||
                removedRole == null ||
                removedRole.Id == Guid.Empty ||
                this.Role.Id != removedRole.Id)
                return;

            // The tab stays open but is locked.
            _documentOperations.ShowNoAccessView(this, false);
        }

        #endregion

        private void UpdateCommandCanExecute()
        {
            _documentOperations.RibbonService?.UpdateCommandCanExecute();
            // The tag command's CanExecute depends on the role, so it is refreshed together with
            // the ribbon commands.
            DataTagsChangedCommand.RaiseCanExecuteChanged();
        }

        #region DiscardChangesStatement

        /// <summary>
        /// Discards all changes.
        /// </summary>
        /// <param name="forceDiscard">discard without prompt closing condition</param>
        /// <param name="ignoreCloseOption">Specifies whether to ignore the option whether to close after canceling</param>
        private void DiscardChanges(bool forceDiscard, bool ignoreCloseOption = false)
        {
            // Asks only when the tab is marked as edited and the discard isn't forced. If the user
            // refuses, nothing is discarded.
            if (_documentOperations.DocumentIsEditing(this) && !forceDiscard && !this.AskIfDocumentClosingIsAllowed())
                return;

            // When the user created a role, the tab will be closed after discarding the changes.
            if (Model.IsNewRole)
            {
                Close();
                return;
            }

            this.Role.PropertyChanged -= Role_PropertyChanged;

            // The handler is already detached, so the values Undo restores don't mark the tab as
            // edited again.
            Model.Undo();
            
            UpdateCommandCanExecute();

            // If the tab closes here, the handler stays detached and the editing state isn't
            // reset, because the document is going away. A forced discard after lost write rights
            // passes ignoreCloseOption, so the tab stays open.
            if (!ignoreCloseOption && OptionWpfHelper.CloseTabAfterDiscarding)
            {
                _documentOperations?.CloseDocument(this);
                return;
            }

            this.Role.PropertyChanged += Role_PropertyChanged;
            IsRoleChanged = false;

            Rename($"{this.Role.RoleName}", $"{this.Role.RoleName}");
        }

        #endregion

        /// <summary>
        /// Loads the complete role from server
        /// </summary>
        public void Refresh()
        {
            if (Model.IsNewRole)
                return;

            // Reloading replaces the role data from the server. A failed reload means the role is
            // no longer reachable.
            if (this.Role != null)
                this.Role.PropertyChanged -= Role_PropertyChanged;

            var success = Model.Reload();

            if (this.Role != null)
                this.Role.PropertyChanged += Role_PropertyChanged;

            if (!Model.IsNewRole && success == false)
            {
                _documentOperations.ShowNoAccessView(this, true);
                return;
            }

            // Bindings on Role must pick up the reloaded object.
            this.RaisePropertyChanged(() => this.Role);

            // The header keeps showing the edit title while the tab is in edit mode.
            var displayHeader = IsReadonly ? $"{Role.RoleName}" : string.Format(EditRoleViewResource.RoleEditTitle, Role.RoleName);
            Rename($"{Role.RoleName}", displayHeader);
        }

        #region TagControlService

        public ITagControlService TagControlService => GetService<ITagControlService>();

        #endregion

        #region IDisposable Support

        public override void Dispose()
        {
            // The model handler is detached before the model is disposed, so disposing it can't
            // call back into this view model.
            TagControlService?.Dispose();

            Model.PropertyChanged -= OnModelPropertyChanged;
            Model.Dispose();
            
            if (Role != null)
                Role.PropertyChanged -= Role_PropertyChanged;

            DataHeaderViewModel.Dispose();
            _dataFooterViewModel?.Dispose();
        }
        #endregion
    }
}
