/*
 * Runs the lifecycle of a password edit document: it builds commands lazily, reacts to container
 * removal and rights changes by switching the document to a no-access view, disposes owned
 * services and child view models, and performs the asynchronous initialization sequence.
 * Initialize loads the model, renames the document tab, loads rights, decides whether the document
 * stays read-only, then prepares each container item's menu. Its finally block sets _isInitialized
 * on every path, whether loading succeeded, was rejected or threw. The static helpers hand phone
 * and email item values to the operating system via callto: and mailto: URIs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrSharedBase;
using PsrSharedBase.Helpers;
using BridaTix.ExceptionHandling;
using BridaTix.Helpers;
using BridaTix.Services;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.Passwords
{
    public partial class PasswordEditViewModel : PsrPresetViewModelBase, IDocumentBase, IContainerItemMenu
    {
        #region Public Properties

        /// <summary>
        /// Built on first access and cached in the backing field, so bindings always receive the
        /// same command instance; the other command properties follow the same pattern.
        /// </summary>
        public PsrDelegateCommand<FrameworkElement> OnHeaderContentControlInitializedCommand => _onHeaderContentControlInitializedCommand ?? (_onHeaderContentControlInitializedCommand = new PsrDelegateCommand<FrameworkElement>(HeaderInitialized));

        public PsrDelegateCommand<Guid> RequestContainerItemRightCommand => _requestContainerItemRightCommand ?? (_requestContainerItemRightCommand =
                                                                                new PsrDelegateCommand<Guid>(
                                                                                    id =>
                                                                                    {
                                                                                        // Looks up the clicked item by id among the
                                                                                        // password's items; an unknown id yields null.
                                                                                        var containerItemBinding = Model.Password.ContainerItems.FirstOrDefault(i => i.ContainerItem.Id == id);

                                                                                        // Proceeds only when the item exists and is
                                                                                        // explicitly flagged NoPermission; a null binding
                                                                                        // makes the comparison null != true, which returns
                                                                                        // early.
                                                                                        if (containerItemBinding?.ContainerItem.NoPermission != true)
                                                                                        {
                                                                                            return;
                                                                                        }

                                                                                        RequestContainerItemRights(Model.Password.Container.Id, containerItemBinding.ContainerItem.Id);
                                                                                    }));

        /// <summary>
        /// Restrictive users can never execute this command; the binding argument plays no part in
        /// the can-execute check.
        /// </summary>
        public PsrDelegateCommand<ContainerItemBinding> EditOtpSecretCommand => _editOtpSecretCommand ?? (_editOtpSecretCommand = new PsrDelegateCommand<ContainerItemBinding>(EditOtpSecret, cib => !CurrentSession.User.RestrictiveUser));

        public PsrDelegateCommand NoSecretInfoWindowCommand => _noSecretInfoWindowCommand ?? (_noSecretInfoWindowCommand = new PsrDelegateCommand(NoSecretInfoWindow));

        public PsrDelegateCommand<Exception> SecretExceptionWindowCommand => _secretExceptionWindowCommand ?? (_secretExceptionWindowCommand = new PsrDelegateCommand<Exception>(SecretExceptionWindow));

        #endregion

        public Action<Guid> FaviconDownloadedForData { get; set; }

        public IMtoFlyoutService MyMtoFlyoutControlService => GetService<IMtoFlyoutService>();

        public ITagControlService TagControlService => GetService<ITagControlService>();

        public IUiControlService ContainerItemsControlService => GetService<IUiControlService>();

        /// <summary>
        /// Only a removal of the container this document shows forces the no-access view; a null
        /// argument or a password without a container is ignored.
        /// </summary>
        private void OnContainerRemoved(JalrotorContainer removedContainer)
        {
            if (removedContainer == null || Model.Password?.Container == null)
            {
                return;
            }

            if (Model.Password.Container.Id == removedContainer.Id)
            {
                _documentOperations.ShowNoAccessView(this, true);
            }
        }

        /// <summary>
        /// Handles only password-type rights events for this document's container.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject?.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypePassword || Model.Password?.Container == null)
            {
                return;
            }

            if (Model.Password.Container.Id != rightBindingObject.DataId)
            {
                return;
            }

            // The container is re-fetched off the UI thread, and the continuation is scheduled on
            // the captured synchronization context so ShowNoAccessView runs on the UI thread; a
            // null result means the user lost access.
            Task.Run(() => Model.GetContainer(rightBindingObject.DataId))
                .ContinueWith(task =>
                {
                    if (task.Result == null)
                    {
                        _documentOperations.ShowNoAccessView(this, true);
                    }
                },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override void Dispose()
        {
            TagControlService?.Dispose();
            Model?.Dispose();

            _dataFooterViewModel?.Dispose();
            _dataHeaderViewModel?.Dispose();
        }

        /// <summary>
        /// Both guards return silently, and any exception from starting the process is shown to the
        /// user instead of propagating; for a phone item with value 12345 the started URI is
        /// callto:12345.
        /// </summary>
        public static void CallNumberExecute(ContainerItemBinding containerItem)
        {
            try
            {
                if (containerItem?.ContainerItem == null)
                {
                    return;
                }

                if (!containerItem.IsPhoneItem || string.IsNullOrEmpty(containerItem.ContainerItem.Value))
                {
                    return;
                }

                Process.Start("callto:" + containerItem.ContainerItem.Value);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public static void SendEmailExecute(ContainerItemBinding containerItem)
        {
            try
            {
                if (containerItem?.ContainerItem == null)
                {
                    return;
                }

                if (!containerItem.IsEmailItem || string.IsNullOrEmpty(containerItem.ContainerItem.Value))
                {
                    return;
                }

                Process.Start("mailto:" + containerItem.ContainerItem.Value);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; every exception is caught here rather
        /// than escaping to the caller.
        /// </summary>
        private async void Initialize()
        {
            try
            {
                // A false result means initialization was refused. An existing password then gets
                // the no-access view, while a new password just stops without it.
                var editTab = await Model.LoadAsync(() => Model.Initialize(!Model.IsReadonly, EditOtpSecretCommand, NoSecretInfoWindowCommand, SecretExceptionWindowCommand));

                if (!Model.IsNewPassword && !editTab)
                {
                    _documentOperations.ShowNoAccessView(this, true);
                }

                if (!editTab)
                {
                    return;
                }

                // A duplicate gets the generic copy title; otherwise the container's name is used,
                // or the fallback title when any link of the chain is null.
                if (!Model.Duplicate)
                {
                    _documentOperations?.RenameDocument(this, Model?.Password?.Container?.DataName() ?? HandlerResource.NoPasswordName);
                }
                else
                {
                    _documentOperations?.RenameDocument(this, PasswordListViewResource.PasswordCopy);
                }

                if (await Model.LoadAsync(Model.LoadRights))
                {
                    Model.LoadRightsFinished();
                }

                // Short-circuits: new passwords count as fetched without calling
                // EditTabAfterOpening, and users without write access never call it, so fetched is
                // false for them.
                var fetched = Model.IsNewPassword || (Model.UserCanWrite && await Model.LoadAsync(Model.EditTabAfterOpening));

                // Read-only only ever turns on here: an already read-only model stays read-only
                // even if the fetch succeeded.
                Model.IsReadonly = Model.IsReadonly || !fetched;

                try
                {
                    _documentOperations?.ApplicationHelper.UpdatePasswordFromActiveViewModelAsync();

                    Model.InitializeFinished(InitializeFinished);

                    if (!Model.IsNewPassword && Model.Password.ContainerItems != null)
                    {
                        InitializeItems();
                    }

                    if (Model?.Password?.ContainerItems != null)
                    {
                        // Installed browser names are gathered once and shared by every item's
                        // menu.
                        var browserNames = WebBrowserHelperBase.GetInstalledWebBrowsers()?.Select(b => b.BrowserName).ToList();
                        // Iterates over a snapshot copy of the items.
                        var list = Model.Password.ContainerItems.ToList();

                        foreach (var item in list)
                        {
                            // Item menus allow editing only when the document is writable and the
                            // user may manage items.
                            item.InitMenu(this, !Model.IsReadonly && Model.CanManageItems, browserNames, Model.Password.Container);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures after loading are routed to this handler instead of the generic
                    // notification, so they never trigger the reconnect retry below.
                    HandleShowOrHidePasswordValuesException(ex);
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);

                // After a connection-down failure the whole sequence restarts recursively,
                // repeating for as long as such failures occur.
                if (ex.IsExceptionConnectionDownException())
                {
                    Initialize();
                }
            }
            finally
            {
                _isInitialized = true;
            }
        }

        #region Model Methods

        /// <summary>
        /// Passes the same arguments as the call inside Initialize, so read-only state decides the
        /// first argument.
        /// </summary>
        private bool InitializeModel()
        {
            return Model.Initialize(!Model.IsReadonly, EditOtpSecretCommand, NoSecretInfoWindowCommand, SecretExceptionWindowCommand);
        }

        /// <summary>
        /// Forces true as the first argument regardless of IsReadonly.
        /// </summary>
        private bool InitializeInDockSearchMode()
        {
            return Model.Initialize(true, EditOtpSecretCommand, NoSecretInfoWindowCommand, SecretExceptionWindowCommand);
        }

        /// <summary>
        /// Can-execute states are refreshed before the generator is enabled. The rename uses
        /// DataName with no null fallback, so Password.Container must already be set.
        /// </summary>
        private void CompleteInitialization()
        {
            UpdateCommandCanExecute();

            Model.Password.EnablePasswordGenerator(GeneratePasswordCommand);

            _documentOperations.RenameDocument(this, Model.Password.Container.DataName());

            _documentOperations.AddLoadingTime(Model.LoadingTime);
        }
        #endregion
    }
}
