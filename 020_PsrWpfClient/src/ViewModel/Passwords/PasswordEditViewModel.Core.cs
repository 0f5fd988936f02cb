using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Controls;
using BridaTix.Helpers;
using JalrotorClipboardLib;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.ContainerItem;
using PsrWpfClient.ViewModel.ContainerInfo;
using PsrWpfClient.ViewModel.History;
using PsrWpfClient.ViewModel.Notifications;
using PsrWpfClient.ViewModel.PasswordGenerator;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Controls.ContainerItemControl;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Passwords
{
    /// <summary>
    /// Construction, state and the ribbon and item-menu actions of the password editor.
    /// </summary>
    public partial class PasswordEditViewModel
    {
        private readonly Guid _passwordId;
        private readonly IDocumentOperations _documentOperations;
        private readonly Action<Guid?> _afterSafeAction;
        private DataHeaderViewModel _dataHeaderViewModel;
        private DataFooterViewModel _dataFooterViewModel;
        private ContainerInfoConfigViewModel _containerInfoViewModel;
        private double _scale = 100d;
        private bool _privateIsAllowed;
        private bool _isInitialized;

        private PsrDelegateCommand<object> _showPasswordGeneratorCommand;
        private PsrDelegateCommand<object> _generatePasswordCommand;
        private PsrDelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;
        private PsrDelegateCommand _passwordCloseCommand;
        private PsrDelegateCommand _passwordDiscardCommand;
        private PsrDelegateCommand _passwordItemDecryptCommand;
        private PsrDelegateCommand _refreshCommand;
        private PsrDelegateCommand<FrameworkElement> _onHeaderContentControlInitializedCommand;
        private PsrDelegateCommand<Guid> _requestContainerItemRightCommand;
        private PsrDelegateCommand<ContainerItemBinding> _editOtpSecretCommand;
        private PsrDelegateCommand _noSecretInfoWindowCommand;
        private PsrDelegateCommand<Exception> _secretExceptionWindowCommand;

        /// <summary>
        /// Opens an existing password.
        /// </summary>
        public PasswordEditViewModel(Guid passwordId, IDocumentOperations documentOperations)
            : this(passwordId, false, documentOperations, null)
        {
        }

        /// <summary>
        /// With fromFormular the id is the formular a new password is created from; afterSafeAction
        /// gets the saved container id (or null) after every save attempt.
        /// </summary>
        public PasswordEditViewModel(Guid id, bool fromFormular, IDocumentOperations documentOperations, Action<Guid?> afterSafeAction)
        {
            _passwordId = fromFormular ? Guid.Empty : id;
            _documentOperations = documentOperations;
            _afterSafeAction = afterSafeAction;

            Model = new PasswordEditModel(App.Client.SessionId, id, fromFormular) { DataRightWriteLost = DataRightWriteLost };

            if (_passwordId != Guid.Empty)
            {
                AddTabDocumentOptions(_passwordId, documentOperations);
            }

            DataHeaderViewModel = new DataHeaderViewModel(false, documentOperations);

            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorContainer>(OnContainerRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
        }

        #region Ribbon

        [PsrRibbonItem("GroupPassword", nameof(Edit), "ImagePasswordEdit", 0, true)]
        public void Edit()
        {
            LoadPasswordAsync();
        }

        [PsrRibbonItem("GroupPassword", nameof(SavePassword), "ImagePasswordCheck", 0, true, KeyGesture = "CTRL+S")]
        public void SavePassword()
        {
            Save();
        }

        [PsrRibbonItem("GroupPassword", nameof(Close), "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
        public void Close()
        {
            _documentOperations?.CloseDocument(this);
        }

        [PsrRibbonItem("GroupPassword", nameof(Discard), "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            PasswordDiscardExecute(false);
        }

        [PsrRibbonItem("GroupActions", nameof(NewItem), "ImageFormularItemAdd", 0, true)]
        public void NewItem()
        {
            AddItem(JalrotorContainerItemType.ContainerItemPassword);
        }

        [PsrRibbonItem("GroupActions", nameof(NewUrlItem), "ImageLink", 1, false)]
        public void NewUrlItem()
        {
            AddItem(JalrotorContainerItemType.ContainerItemUrl);
        }

        [PsrRibbonItem("GroupActions", nameof(NewMemoItem), "ImageDocument", 2, false)]
        public void NewMemoItem()
        {
            AddItem(JalrotorContainerItemType.ContainerItemMemo);
        }

        [PsrRibbonItem("GroupActions", nameof(CheckCredentials), "ImageCheckCredentialsMulti", 3, false)]
        public async void CheckCredentials()
        {
            try
            {
                await Model.LoadAsync(Model.CheckCredentials);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        [PsrRibbonItem("GroupActions", nameof(Notify), "ImageNotificationMulti", 4, false)]
        public void Notify()
        {
            using (var wnd = new WpfUiWindowDialogService())
            using (var notifyTriggerConfigVM = new NotificationConfigViewModel(saved => wnd.Close(), Model.Password.Container))
            {
                if (notifyTriggerConfigVM.NotifyTriggerBindings.Count == 0)
                    return;

                wnd.ShowDialog(NotifyTriggerConfigViewResource.Notifications, notifyTriggerConfigVM, OptionWpfHelper.ApplicationUiScale, notifyTriggerConfigVM.NotificationDialogOptions);
            }
        }

        [PsrRibbonItem("GroupRights", nameof(PasswordRights), "ImageReleaseMulti", 0, true)]
        public void PasswordRights()
        {
            var container = Model.Password.Container;
            _documentOperations.AddDocument(DataRightModel.GetDisplayName(container), DataRightModel.GetDisplayHeader(container),
                new DataRightViewModel(container, _documentOperations), false);
        }

        [PsrRibbonItem("GroupRights", nameof(PasswordHistory), "ImageHistoryMulti", 1, false)]
        public void PasswordHistory()
        {
            _documentOperations.AddDocument(Model.Password.Container.DataName(),
                new ContainerHistoryViewModel(Model.Password.Container.Id, HistoryType.HistoryTypePassword, _documentOperations));
        }

        #endregion

        #region IDocumentBase

        void IDocumentBase.Initialize() => Initialize();

        public void ActiveChanged(bool isActive)
        {
            // The application links of the ribbon follow the active password once it is loaded.
            if (isActive && _isInitialized)
            {
                _documentOperations?.ApplicationHelper.UpdatePasswordFromActiveViewModelAsync();
            }
        }

        #endregion

        #region IContainerItemMenu

        public void ItemRights(ContainerItemBinding item)
        {
            var containerItem = item.ContainerItem;
            _documentOperations.AddDocument(DataRightModel.GetDisplayName(containerItem), DataRightModel.GetDisplayHeader(containerItem),
                new DataRightViewModel(containerItem, _documentOperations), false);
        }

        public bool ItemRightsEnabled(ContainerItemBinding item) => !Model.IsNewPassword && item?.ContainerItem != null && item.ContainerItem.Id != Guid.Empty;

        public void ItemEdit(ContainerItemBinding item)
        {
            using var dialog = new WpfUiWindowDialogService();
            using var viewModel = new ContainerItemEditViewModel(item.ContainerItem, Model.Password.Container.ContainerType, changed =>
            {
                dialog.Close();
                if (changed)
                {
                    _documentOperations.SetDocumentEditingState(this, true);
                    InitializeItems();
                }
            }, Model.IsReadonly);
            viewModel.Initialize();
            dialog.ShowDialog(item.ContainerItem.DataName(), viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(600) { AllowResize = true });
        }

        public bool ItemEditEnabled(ContainerItemBinding item) => !Model.IsReadonly && Model.CanManageItems;

        public void ItemDelete(ContainerItemBinding item)
        {
            Model.RemoveItem(item);
            _documentOperations.SetDocumentEditingState(this, true);
        }

        public bool ItemDeleteEnabled(ContainerItemBinding item) => ItemEditEnabled(item);

        public void ItemCopyClipboard(ContainerItemBinding item)
        {
            if (!item.CopyToClipboard(Model.SessionId, () => BreakSealQuestion(item.SealId ?? Guid.Empty),
                    (title, text) => JalrotorMessageBoxHelper.ShowDialog(text, title, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale),
                    RequestSealPermission, ViewSealRequestState))
            {
                return;
            }

            ShowCopyNotification(item.ContainerItem.Name, OptionWpfHelper.ClipboardClearingTime);
        }

        public void ItemMoveUp(ContainerItemBinding item)
        {
            Model.MoveItem(item, -1);
            _documentOperations.SetDocumentEditingState(this, true);
        }

        public bool ItemMoveUpEnabled(ContainerItemBinding item) => ItemEditEnabled(item) && Model.Password.ContainerItems.IndexOf(item) > 0;

        public void ItemMoveDown(ContainerItemBinding item)
        {
            Model.MoveItem(item, 1);
            _documentOperations.SetDocumentEditingState(this, true);
        }

        public bool ItemMoveDownEnabled(ContainerItemBinding item)
        {
            var index = Model.Password.ContainerItems.IndexOf(item);
            return ItemEditEnabled(item) && index >= 0 && index < Model.Password.ContainerItems.Count - 1;
        }

        public void ItemOnScreenKeyboard(ContainerItemBinding item)
        {
            try
            {
                Process.Start("osk.exe");
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public void ItemSeal(ContainerItemBinding item)
        {
            CreateItemSeal(item);
        }

        public bool ItemSealEnabled(ContainerItemBinding item) => CanSealPasswordItem(item);

        public void ItemHiddenEntry(ContainerItemBinding item)
        {
            item.AllowHiddenPasswordEntry = !item.AllowHiddenPasswordEntry;
        }

        public bool ItemHiddenEntryEnabled(ContainerItemBinding item) => !Model.IsReadonly && item.IsPasswordItem;

        public void ItemOpenUrl(ContainerItemBinding item, string browserPath)
        {
            try
            {
                var url = item.ContainerItem.GetValueAsString();
                if (string.IsNullOrEmpty(browserPath))
                {
                    WebBrowserHelper.OpenUrlInWebBrowser(url, Model.SessionId, Model.Password.Container);
                }
                else
                {
                    Process.Start(browserPath, url);
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        public void ItemSendEmail(ContainerItemBinding item) => SendEmailExecute(item);

        public void ItemCallPhone(ContainerItemBinding item) => CallNumberExecute(item);

        public void ItemExternalLink(ContainerItemBinding item)
        {
            ClipboardHelper.CopyToClipboard(ExternalLinkHelper.CreateExternalLink(ExternalLinkTypes.Password, Model.Password.Container.Id), false);
        }

        public void ShowQrCode(ContainerItemBinding item)
        {
            ShowItemValue(item);
        }

        public void ShowLargePassword(ContainerItemBinding item)
        {
            ShowItemValue(item);
        }

        #endregion

        #region Methods

        private void ShowItemValue(ContainerItemBinding item)
        {
            try
            {
                var value = item.IsEncrypted ? item.ContainerItem.Decrypt(Model.SessionId, "") : item.ContainerItem.GetValueAsString();
                JalrotorMessageBoxHelper.ShowDialog(value, item.ContainerItem.Name, MessageBoxButton.OK, MessageBoxImage.None, OptionWpfHelper.ApplicationUiScale);
            }
            catch (Exception ex)
            {
                RequestRightKey(ex);
            }
        }

        private void AddItem(JalrotorContainerItemType itemType)
        {
            var item = Model.AddItem(itemType);
            item?.InitMenu(this, true, WebBrowserHelperBase.GetInstalledWebBrowsers()?.Select(b => b.BrowserName).ToList(), Model.Password.Container);
            _documentOperations.SetDocumentEditingState(this, true);
            (ContainerItemsControlService?.GetControl() as ContainerItemsLayoutGroup)?.ContainerItemsChanged();
        }

        private void InitializeFinished()
        {
            CompleteInitialization();
            CheckPrivateAllowed();
            DataHeaderViewModel?.ChangeData(Model.Password?.Container);
            CreateDataFooter();
            _documentOperations?.SetDocumentEditingState(this, Model.IsNewPassword);
        }

        private void InitializeItems()
        {
            Model.InitializeItems(SealCommandExecuted);
            RaisePropertyChanged(() => Model);
        }

        private void SealCommandExecuted(Guid sealId, JalrotorContainerItem containerItem)
        {
            if (sealId == Guid.Empty)
            {
                CreateItemSeal(Model.Password.ContainerItems.FirstOrDefault(i => i.ContainerItem == containerItem));
                return;
            }

            PasswordSeal();
        }

        private bool CanSealPassword(bool showMessage = false)
        {
            var enabled = PasswordSealEnabled() == true && Model.IsReadonly;
            if (!enabled && showMessage)
            {
                JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.CanNotSealPassword, PasswordEditViewResource.CanNotSealHead,
                    MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
            }

            return enabled;
        }

        private bool CanSealPasswordItem(ContainerItemBinding containerItem)
        {
            return containerItem != null && containerItem.IsPasswordItem && LicenseWpfHelper.ModuleSeal &&
                   OptionWpfHelper.GetBoolOption("UserRightOptionCanCreateSeal") && !Model.IsNewPassword && Model.IsReadonly;
        }

        private void UpdateCommandCanExecute()
        {
            _documentOperations?.RibbonService?.UpdateCommandCanExecute();
            ShowPasswordGeneratorCommand.RaiseCanExecuteChanged();
            GeneratePasswordCommand.RaiseCanExecuteChanged();
            DataTagsChangedCommand.RaiseCanExecuteChanged();
            PasswordItemDecryptCommand.RaiseCanExecuteChanged();
        }

        private void UpdateDecryptItem()
        {
            UpdateCommandCanExecute();
            _documentOperations?.RibbonService?.UpdateBarItem(nameof(ShowOrHidePasswordValues),
                new UpdateBarItem { Glyph = Model.IsPasswordVisible ? "ImageUnlockMulti" : "ImageLockMulti" });
        }

        private void PasswordDiscardExecute()
        {
            PasswordDiscardExecute(false);
        }

        private void CreateDataFooter()
        {
            DataFooterViewModel?.Dispose();

            if (Model.IsNewPassword || !OptionWpfHelper.GetBoolOption("DisplayFooterArea", false))
            {
                DataFooterViewModel = null;
                return;
            }

            DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.History | DataFooterDetail.Logbook | DataFooterDetail.Documents |
                                                          DataFooterDetail.Notification | DataFooterDetail.PasswordReset, _documentOperations);
            DataFooterViewModel.Initialize();
            DataFooterViewModel.ChangeData(Model.Password.Container);
        }

        private void CheckForFaviconDownload()
        {
            var container = Model.Password?.Container;
            if (container == null || !OptionWpfHelper.GetBoolOption("DownloadFavicons", false))
            {
                return;
            }

            Model.DownloadFavicon(() => FaviconDownloadedForData?.Invoke(container.Id));
        }

        private static void RefreshSsoAgent(ContainerBinding password)
        {
            if (password?.Container != null)
            {
                PsrSsoIpcLib.IpcSender.RefreshData(CurrentSession.User?.UserName, CurrentSession.DatabaseName);
            }
        }

        private void HeaderInitialized(FrameworkElement element)
        {
            // A new password starts with the focus on its header, where its name is typed.
            if (Model.IsNewPassword)
            {
                element?.Focus();
            }
        }

        private void DataTagsChanged(TagControlItemsChangedEventArgs e)
        {
            var container = Model.Password.Container;
            container.DataTags = e.AllTagItems.OfType<JalrotorTag>().Select(tagItem =>
                new JalrotorDataTag { TagId = tagItem.Id, Tag = tagItem, DataId = container.Id, Data = container }).ToList();

            if (!Model.IsReadonly || Model.IsNewPassword)
            {
                _documentOperations.SetDocumentEditingState(this, true);
                return;
            }

            // Tags can be changed in read mode; they are saved at once then.
            Model.SavePassword(ex =>
            {
                if (ex != null)
                {
                    RunOnUiThread(() => ExceptionNotificationHelper.ShowMessage(ex, true));
                }
            });
        }

        private void OpenPasswordGenerator(object item)
        {
            using var dialog = new WpfUiWindowDialogService();
            PasswordGeneratorViewModel passwordGeneratorViewModel = null;
            using var closeAction = passwordGeneratorViewModel = new PasswordGeneratorViewModel(s =>
            {
                if (!string.IsNullOrEmpty(s) && item is ContainerItemBinding containerItem)
                {
                    containerItem.PasswordValue = s;
                }

                passwordGeneratorViewModel?.SaveConfiguration();
                dialog.Close();
            }, null);
            passwordGeneratorViewModel.Initialize();
            dialog.ShowDialog(passwordGeneratorViewModel.GetTitle(), passwordGeneratorViewModel, OptionWpfHelper.ApplicationUiScale,
                new DialogOptions(350, 480, 350, 480));
        }

        private void GeneratePassword(object item)
        {
            if (item is ContainerItemBinding containerItem)
            {
                Model.GeneratePassword(containerItem);
            }
        }

        private void RequestContainerItemRights(Guid containerId, Guid containerItemId)
        {
            RequestDataRightViewModel.ShowRequestDataRight(containerItemId, JalrotorEntityObjectType.EntityObjectTypeContainerItem,
                ExternalLinkHelper.CreateExternalLink(ExternalLinkTypes.Password, containerId));
        }

        private void EditOtpSecret(ContainerItemBinding item)
        {
            ItemEdit(item);
        }

        private void NoSecretInfoWindow()
        {
            JalrotorMessageBoxHelper.ShowDialog(string.Format(PasswordEditViewResource.OtpSecretEmptyMandatory, string.Empty), ExceptionResource.WarningTitle,
                MessageBoxButton.OK, MessageBoxImage.Information, OptionWpfHelper.ApplicationUiScale);
        }

        private void SecretExceptionWindow(Exception ex)
        {
            ExceptionNotificationHelper.ShowMessage(ex);
        }

        private void HandleShowOrHidePasswordValuesException(Exception ex)
        {
            RequestRightKey(ex);
        }

        /// <summary>
        /// A missing right is offered as a right request; every other error is shown.
        /// </summary>
        private void RequestRightKey(Exception ex)
        {
            if (ex is JalrotorExceptionLib.JalrotorException { ExceptionCode: JalrotorExceptionLib.JalrotorExceptionCode.NoRightKey } &&
                Model.Password?.Container != null)
            {
                RequestDataRightViewModel.ShowRequestDataRight(Model.Password.Container.Id, JalrotorEntityObjectType.EntityObjectTypePassword,
                    ExternalLinkHelper.CreateExternalLink(ExternalLinkTypes.Password, Model.Password.Container.Id));
                return;
            }

            ExceptionNotificationHelper.ShowMessage(ex);
        }

        private void OnInfoConfigClose()
        {
            _containerInfoViewModel = null;
            InitializeItems();
        }

        #endregion
    }
}
