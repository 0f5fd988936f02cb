/*
 * Launches a stored application entry in the way its type requires. RDP and SSH entries bind their
 * settings from the container, prompt for a server address when none is set, ask for confirmation
 * when session recording applies, raise a use trigger and create a view model. SSO and web entries
 * pass the application and container ids to IpcSender.FillApplication, pause briefly, then start a
 * process or open a browser. SAML entries open their destination page and need no container. The
 * address prompt keeps a per-user, most-recent-first history of at most ten entries, stored as an
 * option.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia;
using QuaveVia.PsrService;
using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.ViewModel;
using PsrSsoIpcLib;
using PsrSsoLib;
using PsrSsoLib.BrowserExtensions;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.TerminalConnections;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.Wpf.Helper;

public static class PasswordApplicationHelper
{
    /// <summary>
    /// Option names under which the address history for the RDP and SSH prompts is stored, one list
    /// per protocol.
    /// </summary>
    public const string UserLastRdpAddressesOption = "UserLastRdpAddresses";
    public const string UserLastSshAddressesOption = "UserLastSshAddresses";

    /// <summary>
    /// Because this is async void, callers cannot await it. Control returns to the caller at the
    /// first await in the SSO and web branches, and exceptions thrown after that point still reach
    /// the catch below.
    /// </summary>
    public static async void StartApplication(JalrotorApplication application, JalrotorContainer? container, IDocumentOperations? documentOperations,
        SessionId? sessionId)
    {
        // Since && binds tighter than ||, this returns when application is null, or when container
        // is null for any type except SAML, which runs without a container.
        if (application == null || application.ApplicationType != JalrotorApplicationType.MtoApplicationSaml && container == null)
        {
            return;
        }

        try
        {
            switch (application.ApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationRdp:
                    {
                        ApplicationRdpSettingsBinding applicationRdpSettingsBinding =
                            new(application.GetSettings<MtoRdpSettings>());
                        applicationRdpSettingsBinding.InitializeFromContainer(container, application.DataName());

                        // The user is prompted only when both the IP address and the server name
                        // are blank.
                        if (string.IsNullOrWhiteSpace(applicationRdpSettingsBinding.IpAddress) &&
                            string.IsNullOrWhiteSpace(applicationRdpSettingsBinding.Server))
                        {
                            string? server = ShowServerAddressMessageBox(UserLastRdpAddressesOption);

                            if (string.IsNullOrWhiteSpace(server))
                            {
                                // A blank or cancelled prompt ends the launch before any trigger
                                // is raised.
                                return;
                            }

                            applicationRdpSettingsBinding.Server = server;
                        }

                        // Declining here also ends the launch before CallTriggerUse, so a use is
                        // recorded only for sessions that go ahead.
                        if (!AskToProceedIfRecordingIsActive(sessionId, application.Id,
                                applicationRdpSettingsBinding.RecordSession))
                        {
                            return;
                        }

                        CallTriggerUse(application, sessionId);

                        // The instance is not kept here; its constructor receives everything it
                        // needs.
                        _ = new RdpViewModel(application.Id, applicationRdpSettingsBinding, documentOperations);
                        break;
                    }
                case JalrotorApplicationType.MtoApplicationSsh:
                    {
                        ApplicationSshSettingsBinding applicationSshSettingsBinding =
                            new(application.GetSettings<MtoSshSettings>());
                        applicationSshSettingsBinding.InitializeFromContainer(container, application.DataName());

                        // This runs before the address check, so the key-file question and its
                        // download can happen even if the user later cancels the address prompt.
                        CheckForLinkedDocumentAsKeyFile(sessionId, container,
                            applicationSshSettingsBinding);

                        if (string.IsNullOrWhiteSpace(applicationSshSettingsBinding.Server))
                        {
                            string? server = ShowServerAddressMessageBox(UserLastSshAddressesOption);

                            if (string.IsNullOrWhiteSpace(server))
                            {
                                return;
                            }

                            applicationSshSettingsBinding.Server = server;
                        }

                        if (!AskToProceedIfRecordingIsActive(sessionId, application.Id,
                                applicationSshSettingsBinding.RecordSession))
                        {
                            return;
                        }

                        CallTriggerUse(application, sessionId);

                        _ = new SshViewModel(application.Id, applicationSshSettingsBinding, documentOperations);
                        break;
                    }
                case JalrotorApplicationType.MtoApplicationSso:
                    ApplicationSsoSettingsBinding ssoSettings =
                        new(application.GetSettings<SsoConfig>());
                    ssoSettings.InitializeFromContainer(container, application.DataName());

                    // The message is traced before the empty check, so it is written even when
                    // nothing is started.
                    PsrTrace.ReportMessage(null,
                        $"Starting application {ssoSettings.ExecuteApplication} with params {ssoSettings.ExecuteParameters}",
                        EscalationLevels.NormalMessage);

                    if (string.IsNullOrWhiteSpace(ssoSettings.ExecuteApplication))
                    {
                        return;
                    }

                    // container! is non-null here because the guard at the top only lets a null
                    // container through for SAML.
                    IpcSender.FillApplication(application.Id, container!.Id, CurrentSession.User?.UserName,
                        CurrentSession.DatabaseName);

                    // The 100 ms pause separates the IPC call from the process or browser start.
                    await Task.Delay(100);

                    // Environment variables in the path are expanded, e.g.
                    // "%ProgramFiles%\app.exe" becomes the full folder path.
                    string? executable = Environment.ExpandEnvironmentVariables(ssoSettings.ExecuteApplication);
                    // SSO launches write a logbook entry instead of raising a use trigger. The
                    // entry is written before Process.Start, so it exists even if the start
                    // throws.
                    CreateLogbookEntryApplicationStarted(application, sessionId);

                    _ = Process.Start(executable, ssoSettings.ExecuteParameters);
                    break;

                case JalrotorApplicationType.MtoApplicationWeb:
                    FillScript? webSettings = application.GetSettings<FillScript>();

                    if (string.IsNullOrWhiteSpace(webSettings?.Url))
                    {
                        return;
                    }

                    // Same IPC call as for SSO but with false as the extra argument. No trigger or
                    // logbook entry is written for web launches.
                    IpcSender.FillApplication(application.Id, container!.Id, CurrentSession.User?.UserName,
                        CurrentSession.DatabaseName, false);

                    await Task.Delay(100);

                    WebBrowserHelper.OpenUrlInWebBrowser(webSettings.Url, sessionId, container);
                    break;
                // SAML is the only type that may arrive with a null container, which is why the
                // container is not passed to the browser here.
                case JalrotorApplicationType.MtoApplicationSaml:
                    MtoSamlSettings? settings = application.GetSettings<MtoSamlSettings>();

                    if (string.IsNullOrWhiteSpace(settings?.DestinationPage))
                    {
                        return;
                    }

                    CallTriggerUse(application, sessionId);

                    WebBrowserHelper.OpenUrlInWebBrowser(settings.DestinationPage, sessionId);
                    break;
            }
        }
        catch (Exception e)
        {
            // Any exception from any branch, including after an await, is shown to the user
            // instead of escaping the async void method.
            ExceptionNotificationHelper.ShowMessage(e);
        }
    }

    public static void CallTriggerUse(JalrotorApplication application, SessionId? sessionId)
    {
        TriggerHelper.AddNotifyTriggerAlert(sessionId, NotifyTriggerReasons.TriggerUse, application.Id,
            application.DataType(), null);
    }

    public static void CreateLogbookEntryApplicationStarted(JalrotorApplication application, SessionId? sessionId)
    {
        LogbookHelper.AddLogbookEntry(sessionId, JalrotorLogbookEvent.MtoLogbookEventExecute, application.Id,
            application.DataType());
    }

    /// <summary>
    /// Returns the entered address, an empty string when cancelled, or null if the dialog value is
    /// not a string. A blank option name throws, because it would have no history to read or write.
    /// </summary>
    public static string? ShowServerAddressMessageBox(string? optionsName)
    {
        if (string.IsNullOrWhiteSpace(optionsName))
        {
            throw new ArgumentNullException(nameof(optionsName));
        }

        // The result is null when no history has been stored yet.
        List<string>? userHistory =
            OptionWpfHelper.GetObjectOption<List<string>>(optionsName, CurrentSession.User);

        string? result = string.Empty;

        EditViewModel evm =
            new(PasswordApplicationHelperResource.EnterServerAddressDesc, EditType.EditTypeStringHistory, null,
                PasswordApplicationHelperResource.EnterServerAddressTitle, OptionWpfHelper.ApplicationUiScale);

        // The clear-history button empties the dialog's list and value and deletes the stored
        // option.
        evm.AdditionalCommand = new PsrDelegateCommand(() =>
        {
            evm.SearchHistory = null;
            evm.Value = string.Empty;

            try
            {
                OptionWpfHelper.DeleteOption(optionsName, CurrentSession.User!.Id);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        });
        evm.AdditionalImageSource = ImageResourceHelper.GetImageSource("ImageDeleteCombi");
        evm.AdditionalToolTip = PasswordApplicationHelperResource.ClearHistory;

        if (userHistory != null)
        {
            evm.SearchHistory = userHistory;
            // Preselects the most recently used address.
            evm.Value = userHistory.FirstOrDefault();
        }

        evm.SetButtons(MessageBoxButton.OKCancel);

        evm.ConfirmAction = () =>
        {
            // A non-string or blank value leaves the history untouched.
            if ((evm.Value is not string server) || string.IsNullOrWhiteSpace(server))
            {
                return;
            }

            if (userHistory == null)
            {
                userHistory = new();
            }

            // A new address is inserted at the front; an existing one is moved to the front. Only
            // the first ten are persisted. For example, with ten stored entries plus a new one,
            // the new address comes first and the oldest is dropped.
            if (!userHistory.Contains(server))
            {
                userHistory.Insert(0, server);

                try
                {
                    OptionWpfHelper.UpdateOptionObject(optionsName, null, userHistory.Take(10).ToList(),
                        CurrentSession.User!.Id);
                }
                catch (Exception ex)
                {
                    ExceptionNotificationHelper.ShowMessage(ex);
                }
            }
            else
            {
                userHistory.Remove(server);
                userHistory.Insert(0, server);

                try
                {
                    OptionWpfHelper.UpdateOptionObject(optionsName, null, userHistory.Take(10).ToList(),
                        CurrentSession.User!.Id);
                }
                catch (Exception ex)
                {
                    ExceptionNotificationHelper.ShowMessage(ex);
                }
            }
        };

        // The flag lets the code after the dialog tell a cancel from a confirm, since the result
        // is read only once the dialog has closed.
        bool cancelled = false;

        evm.CancelAction = () =>
        {
            result = string.Empty;
            cancelled = true;
        };

        try
        {
            JalrotorMessageBoxHelper.ShowDialog(string.Empty, string.Empty,
                evm, false);

            // The dialog's value is used unless CancelAction ran.
            if (!cancelled)
            {
                result = evm.Value as string;
            }

            // Disposal happens only on the success path.
            evm.Dispose();
        }
        catch (Exception ex)
        {
            // On failure the error is shown on the view model, and the method returns whatever
            // result held at that point, normally an empty string.
            DebugHelper.AddDebugEntry(ex, PsrTraceCategories.WpfAndUi, nameof(ShowServerAddressMessageBox));

            evm.ErrorText = ExceptionHelper.GetExceptionText(ex);
            evm.ErrorTextVisibility = Visibility.Visible;
        }

        return result;
    }

    public static bool AskToProceedIfRecordingIsActive(SessionId? sessionId, Guid applicationId,
        bool applicationDoRecord)
    {
        // The question is asked only when the application records sessions and the recording
        // module is licensed; otherwise the method returns true.
        if (applicationDoRecord && LicenseWpfHelper.ModuleSessionRecording)
        {
            bool? result = JalrotorMessageBoxHelper.ShowDialog(
                ApplicationsListViewResource.ApplicationRecordingProceedQuestion,
                ApplicationsListViewResource.ApplicationRecordingProceedQuestionTitle,
                MessageBoxImage.Question, MessageBoxButton.YesNo, OptionWpfHelper.ApplicationUiScale);

            // Both No and a null result, such as a dialog closed without an answer, count as
            // declining.
            if (result is not true)
            {
                return false;
            }
        }

        return true;
    }

    private static void CheckForLinkedDocumentAsKeyFile(SessionId? sessionId, JalrotorContainer? container,
        ApplicationSshSettingsBinding sshSettings)
    {
        // The .ppk extension is compared after ToLower, so ".PPK" also matches. container! relies
        // on the caller's guard. The lookup uses App.Client.SessionId rather than the sessionId
        // parameter.
        List<JalrotorContainer> privateKeys = DocumentHelper
            .GetLinkedDocuments(App.Client.SessionId!, container!.Id).Where(c => c.DocumentType?.ToLower() == ".ppk")
            .ToList();

        // With zero key files, or more than one, nothing is changed because there is no single key
        // to choose.
        if (privateKeys.Count != 1)
        {
            return;
        }

        JalrotorContainer privateKey = privateKeys.First();

        if (privateKey is not { })
        {
            return;
        }

        // The user is asked only when the container also holds a password item; otherwise the
        // linked key is used without a question.
        if (container.Items.Any(i => i.IsPasswordItem()))
        {
            bool useLinkedDocumentAsPrivateKey = false;

            // The flag becomes true only if the dialog invokes this callback.
            Action useDocumentAsPrivateKey = () => { useLinkedDocumentAsPrivateKey = true; };

            JalrotorMessageBoxHelper.ShowDialog(
                string.Format(PasswordApplicationHelperResource.UseLinkedDocumentAsPrivateKey,
                    privateKey.DocumentPath), PasswordApplicationHelperResource.OpenSshTitle,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale,
                useDocumentAsPrivateKey);

            if (!useLinkedDocumentAsPrivateKey)
            {
                return;
            }
        }

        // The use trigger targets the key document and carries the container name.
        TriggerHelper.AddNotifyTriggerAlert(sessionId, NotifyTriggerReasons.TriggerUse,
            privateKey.Id, JalrotorEntityObjectType.EntityObjectTypeDocument, container.Name);

        // The local path of the downloaded key becomes the SSH private key file path.
        sshSettings.PrivateKeyFilePath = DocumentHelper.DownloadFile(App.Client.SessionId!, privateKey, true, null);
    }
}
