/*
 * Opens an editor or a dialog for a stored object, given its Guid and entity type. A single method
 * switches on the type. Most types build an edit view model from the id and the shared
 * IDocumentOperations, then add it as a document under the given title. Seals and container items
 * are instead shown through a WpfUiWindowDialogService, which is disposed once ShowDialog returns.
 * Users, groups, seals and container items are first loaded with the client session, and any
 * exception from a branch is caught and handed to ExceptionNotificationHelper instead of reaching
 * the caller.
 */
using System;
using System.Linq;

using AlleRo;

using PsrClientLayer.Base;

using PrisaRio;

using AlleLio.Language;

using QuaveVia.PsrService;

using BridaTix.Dialogs;
using BridaTix.Helpers;

using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.Seal;
using PsrWpfClient.ViewModel.Role;
using PsrWpfClient.ViewModel.SystemTasks;
using PsrWpfClient.ViewModel.ActiveDirectory;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Documents;
using PsrWpfClient.ViewModel.Policy;
using System.Windows;
using PsrWpfClient.ViewModel.Report;
using PsrClientLayer.Utils;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.PasswordReset;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.SealTemplates;
using PsrWpfClient.ViewModel.ContainerItem;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Holds no state besides the document operations, so one instance can open any number of
    /// objects in turn.
    /// </summary>
    public class ObjectDataBase
    {

        #region Filds    

        #region non static

        private readonly IDocumentOperations _documentOperations;

        #endregion non static    

        #endregion Filds

        #region ctor

        public ObjectDataBase(IDocumentOperations documentOperations)
        {
            // Checked up front because most branches pass this instance to the new view model and
            // call AddDocument on it.
            if (documentOperations == null) { throw new ArgumentNullException(nameof(documentOperations)); }

            this._documentOperations = documentOperations;
        }

        #endregion ctor

        #region Methods

        /// <summary>
        /// title is used only by branches that add a document, reportHtmlView only by the report
        /// query config branch, and additionalData only by the seal branch.
        /// </summary>
        public void ShowViewModelByObjectData(Guid dataId, JalrotorEntityObjectType? objectType, string title, string reportHtmlView, params JalrotorNotifyTriggerAlertAdditionalData[] additionalData )
        {
            //If there is no valid dataId there is nothing to work with.
            if (dataId == Guid.Empty) { return; }

            //Title should never be null!
            if (title == null) { title = string.Empty; }

            try
            {
                // A null type is only written to the debug trace, with the same message as an
                // unknown value, so the user sees nothing.
                if (objectType.HasValue)
                {
                    switch (objectType)
                    {
                        case JalrotorEntityObjectType.EntityObjectTypePassword:
                            {
                                // Document branches share one pattern: build the editor from
                                // dataId and the shared document operations, then add it under
                                // title.
                                var passwordEditViewModel = new PasswordEditViewModel(dataId, this._documentOperations);
                                this._documentOperations.AddDocument(title, passwordEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeFormular:
                            {
                                var formularEditViewModel = new FormularEditViewModel(dataId, this._documentOperations);
                                this._documentOperations.AddDocument(title, formularEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeRole:
                            {
                                var editRoleViewModel = new EditRoleViewModel(dataId, this._documentOperations);
                                this._documentOperations.AddDocument(title, editRoleViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeUser:
                            {
                                // Users and groups are edited from the organisation unit object
                                // loaded with the current session, not from the id itself, and
                                // Guid.Empty is passed as the second constructor argument.
                                var employee = PsrClientLayer.Utils.OrganisationUnitHelper.GetOrganisationUnitUser(App.Client.SessionId, dataId);

                                var userEditViewModel = new UserEditViewModel(employee, Guid.Empty, this._documentOperations);
                                this._documentOperations.AddDocument(title, userEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeGroup:
                            {
                                var department = PsrClientLayer.Utils.OrganisationUnitHelper.GetOrganisationUnitGroup(App.Client.SessionId, dataId);

                                var groupEditViewModel = new GroupEditViewModel(department, Guid.Empty, this._documentOperations);
                                this._documentOperations.AddDocument(title, groupEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeSeal:
                            {
                                // When the seal lookup returns null, the call ends with a warning
                                // box and no exception.
                                var seal = SealUtils.GetSeal(App.Client.SessionId, dataId);
                                if (seal == null)
                                {
                                    JalrotorMessageBoxHelper.ShowDialog(NotificationsListViewResource.SealNotFound,
                                    NotificationsListViewResource.SealNotFoundTitle,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
                                    return;
                                }
                                // Without additional data there is no password or container item
                                // to show the seal state for, so nothing opens and no message is
                                // shown.
                                if (!additionalData.Any())
                                {
                                    return;
                                }
                                else
                                {
                                    // Only the first entry of type password or container item is
                                    // used; with entries [Group, ContainerItem, Password] the
                                    // ContainerItem's DataId is passed. If none matches, break
                                    // ends the call without opening anything.
                                    var firstDataset = additionalData.FirstOrDefault(a => a.DataType == JalrotorEntityObjectType.EntityObjectTypePassword || a.DataType == JalrotorEntityObjectType.EntityObjectTypeContainerItem);

                                    if (firstDataset == null) { break; }

                                    var dialog = new WpfUiWindowDialogService();

                                    // dialog.Close is passed as the close callback, so the view
                                    // model can end the dialog it is shown in; the title argument
                                    // plays no part in this branch.
                                    var sealStateOverviewViewModel = new SealStateOverviewViewModel(dataId,
                                        firstDataset.DataId,
                                        dialog.Close);

                                    dialog.ShowDialog(SealStateViewResource.DialogHead, sealStateOverviewViewModel, OptionWpfHelper.ApplicationUiScale, SealStateOverviewViewModel.DefaultDialogOptions);

                                    // Runs after ShowDialog returns, so each call uses and
                                    // releases its own dialog service.
                                    dialog.Dispose();
                                }
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeDocument:
                            {
                                var documentEditViewModel = new DocumentEditViewModel(dataId, this._documentOperations);
                                this._documentOperations.AddDocument(title, documentEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeApplication:
                            {
                                var applicationEditViewModel = new ApplicationEditViewModel(dataId, this._documentOperations);
                                // A view model whose construction failed is disposed and dropped,
                                // so no document tab opens for it.
                                if (applicationEditViewModel.ExceptionOnCreation)
                                {
                                    applicationEditViewModel.Dispose();
                                    return;
                                }
                                this._documentOperations.AddDocument(title, applicationEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeSystemTask:
                            {
                                var systemTaskEditViewModel = new SystemTaskEditViewModel(this._documentOperations, dataId);

                                (systemTaskEditViewModel as SystemTaskEditViewModel).Model.InitializeReportQueriesFromDatabase();

                                this._documentOperations.AddDocument(title, systemTaskEditViewModel);

                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeReportQueryConfig:
                            {
                                // A null reportHtmlView opens the config editor for dataId. Any
                                // other value, even an empty string, opens that HTML in a viewer,
                                // and dataId is then unused.
                                if (reportHtmlView == null)
                                {
                                    var reportQueryConfigviewModel = new ReportQueryConfigEditViewModel(this._documentOperations, dataId);
                                    _documentOperations.AddDocument(title, reportQueryConfigviewModel);
                                }
                                else
                                {
                                    var htmlViewModel = new ReportHtmlViewModel(reportHtmlView, this._documentOperations);
                                    _documentOperations.AddDocument(title, htmlViewModel);
                                }
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectPasswordReset:
                            {
                                var passwordResetEditViewModel = new PasswordResetEditViewModel(dataId, this._documentOperations);
                                this._documentOperations.AddDocument(title, passwordResetEditViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeSealTemplate:
                            {
                                var sealTemplateViewModel = new SealTemplateEditViewModel(dataId, this._documentOperations);
                                this._documentOperations.AddDocument(title, sealTemplateViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypePolicy:
                            {
                                var addPolicyViewModel = new PolicyEditViewModel(this._documentOperations, dataId);
                                this._documentOperations.AddDocument(title, addPolicyViewModel);
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeContainerItem:
                            {
                                // Loaded with the current session; a null result is treated as no
                                // access and shows the no-access warning instead of a dialog.
                                var containerItem = ContainerItemHelper.GetContainerItem(App.Client.SessionId, dataId);
                                if (containerItem != null)
                                {
                                    var dialog = new WpfUiWindowDialogService();

                                    // The close callback ignores its argument and only closes the
                                    // dialog.
                                    var containerItemEditViewModel = new ContainerItemEditViewModel(containerItem,
                                      default(JalrotorContainerType),
                                      i => dialog.Close(),
                                      true);
                                    // The view model is initialized before it is shown, and once
                                    // ShowDialog returns it is disposed before the dialog service.
                                    containerItemEditViewModel.Initialize();

                                    // containerItem is non-null here, so the no-access title is
                                    // used only when DataName returns null.
                                    dialog.ShowDialog(containerItem?.DataName() ?? BaseModuleViewModelResource.NoAccessTitle,
                                        containerItemEditViewModel,
                                        OptionWpfHelper.ApplicationUiScale,
                                        new DialogOptions(600) { AllowResize = true });

                                    containerItemEditViewModel.Dispose();
                                    
                                    dialog.Dispose();
                                }
                                else
                                {
                                    JalrotorMessageBoxHelper.ShowDialog(BaseModuleViewModelResource.NoAccessMessage,
                                        BaseModuleViewModelResource.NoAccessTitle,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);

                                }
                            }
                            break;
                        case JalrotorEntityObjectType.EntityObjectTypeActiveDirectoryProfile:
                            {
                                var activeDirectoryProfileEditViewModel = new ActiveDirectoryProfileEditViewModel(dataId, this._documentOperations, null);
                                this._documentOperations.AddDocument(title, activeDirectoryProfileEditViewModel);
                            }
                            break;
                        default:
                            // Enum values without a branch are logged, not reported to the user.
                            DebugHelper.AddDebugEntry($"ObjectDataBase=>ShowViewModelByObjectData: Cannot open the JalrotorData-Object because the JalrotorEntityObjectType '{objectType}' is invalid!", PsrTraceCategories.Data);

                            break;
                    }
                }
                else
                {
                    DebugHelper.AddDebugEntry($"ObjectDataBase=>ShowViewModelByObjectData: Cannot open the JalrotorData-Object because the JalrotorEntityObjectType '{objectType}' is invalid!", PsrTraceCategories.Data);
                }
            }
            catch (Exception ex)
            {
                // Failures in loading, construction or showing reach the user through
                // ExceptionNotificationHelper instead of propagating to the caller.
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        #endregion Methods
    }
}
