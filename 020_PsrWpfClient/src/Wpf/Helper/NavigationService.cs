/*
 * Attached properties that turn a list of container info fields into the inline content of a
 * TextBlock, plus the handlers for clicks on the resulting links. Setting ContainerInfos rebuilds
 * the inlines: URL, email, RDP, SSH, SSO and FTP entries become hyperlinks, dates become formatted
 * text, and every other type shows its raw value. SessionId and DocumentOperations do nothing to
 * their element; their change callbacks copy the newest value into private static properties
 * shared by all elements. The click handlers read those statics, so they use whatever was set
 * last, or null if nothing was.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using AlleLio;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.Base;
using JalrotorStringLib;

namespace PsrWpfClient.Wpf.Helper
{
    public static class NavigationService

    {
        /// <summary>
        /// Lists longer than this are cut, so 150 entries render as the first 100.
        /// </summary>
        private const int MaxContainerInfosCount = 100;

        public static readonly DependencyProperty ContainerInfosProperty = DependencyProperty.RegisterAttached("ContainerInfos", typeof(List<JalrotorContainerInfoField>), typeof(NavigationService), new PropertyMetadata(null, OnContainerInfosChanged));
        public static List<JalrotorContainerInfoField> GetContainerInfos(DependencyObject d)
        {
            return d.GetValue(ContainerInfosProperty) as List<JalrotorContainerInfoField>;
        }
        public static void SetContainerInfos(DependencyObject d, List<JalrotorContainerInfoField> value)
        {
            d.SetValue(ContainerInfosProperty, value);
        }

        public static readonly DependencyProperty SessionIdProperty = DependencyProperty.RegisterAttached("SessionId", typeof(SessionId), typeof(NavigationService), new PropertyMetadata(null, OnSessionIdChanged));
        public static SessionId GetSessionId(DependencyObject d)
        {
            return d.GetValue(SessionIdProperty) as SessionId;
        }
        public static void SetSessionId(DependencyObject d, SessionId value)
        {
            d.SetValue(SessionIdProperty, value);
        }

        public static readonly DependencyProperty DocumentOperationsProperty = DependencyProperty.RegisterAttached("DocumentOperations", typeof(IDocumentOperations), typeof(NavigationService), new PropertyMetadata(null, OnDocumentOperationsChanged));
        public static IDocumentOperations GetDocumentOperations(DependencyObject d)
        {
            return d.GetValue(DocumentOperationsProperty) as IDocumentOperations;
        }
        public static void SetDocumentOperations(DependencyObject d, IDocumentOperations value)
        {
            d.SetValue(DocumentOperationsProperty, value);
        }

        /// <summary>
        /// Only TextBlocks are handled. The inlines are cleared on every change, so reassigning the
        /// list replaces the content instead of adding to it.
        /// </summary>
        private static void OnContainerInfosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TextBlock tb))
                return;

            tb.Inlines.Clear();
            // An invisible zero-width space goes in before any entries, so even a null or empty
            // list leaves one inline in the TextBlock.
            tb.Inlines.Add("\u200B");

            var containerInfos = (List<JalrotorContainerInfoField>)e.NewValue;
            if (containerInfos == null)
                return;

            if (containerInfos.Count > MaxContainerInfosCount)
                containerInfos = containerInfos.Take(MaxContainerInfosCount).ToList();

            foreach (var containerInfo in containerInfos)
            {
                switch (containerInfo.FieldType)
                {
                    case MtoContainerInfoFieldType.InfoFieldTypeUrl:
                        try
                        {
                            // The uncorrected text is kept for display, while Value is overwritten
                            // in place on the shared item with the corrected URL used for
                            // navigation.
                            var originalUrl = containerInfo.Value ?? "";
                            containerInfo.Value = JalrotorStringFunc.CheckAndCorrectUrl(containerInfo.Value);
                            // A break here leaves the switch, so an invalid URL adds nothing to
                            // the TextBlock.
                            if (!JalrotorStringFunc.IsValidUrl(containerInfo.Value))
                                break;

                            const int maxLengthOriginalValue = 12000;

                            // Only the shown text is cut after 12000 characters and gets "..."
                            // appended; NavigateUri keeps the full corrected URL.
                            if (originalUrl.Length > maxLengthOriginalValue)
                                originalUrl = $"{JalrotorStringFunc.Truncate(originalUrl, maxLengthOriginalValue)}...";

                            // The container id in Tag lets OnUrlClick fetch the container. An
                            // invalid Uri or a missing style resource throws, and the catch below
                            // logs it and skips this entry.
                            var hyperlink = new Hyperlink(new Run(originalUrl))
                            {
                                NavigateUri = new Uri(containerInfo.Value),
                                Focusable = false,
                                Tag = containerInfo.ContainerId,
                                Style = (Style)Application.Current.MainWindow.FindResource("PasswordListHyperlinkStyle")
                            };

                            hyperlink.Click += OnUrlClick;
                            tb.Inlines.Add(hyperlink);
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Data);
                        }
                        break;

                    case MtoContainerInfoFieldType.InfoFieldTypeEmail:
                        if (JalrotorStringFunc.IsValidEmail(containerInfo.Value))
                        {
                            var emailRecipient = string.Join(":", containerInfo.Value.Split(':').Skip(1));

                            const int maxLengthEmailRecipient = 12000;

                            if (emailRecipient.Length > maxLengthEmailRecipient)
                                emailRecipient = $"{JalrotorStringFunc.Truncate(emailRecipient, maxLengthEmailRecipient)}...";

                            // There is no try around this branch, so an exception from new Uri or
                            // FindResource leaves the change callback. There is also no Tag,
                            // because OnEmailClick needs only the URI.
                            var hyperlink = new Hyperlink(new Run(emailRecipient))
                            {
                                NavigateUri = new Uri(containerInfo.Value),
                                Focusable = false,
                                Style = (Style)Application.Current.MainWindow.FindResource("PasswordListHyperlinkStyle")
                            };

                            hyperlink.Click += OnEmailClick;
                            tb.Inlines.Add(hyperlink);
                        }
                        break;

                    case MtoContainerInfoFieldType.InfoFieldTypeRdp:
                        // The link shows a fixed localized label rather than the field value; Tag
                        // carries the container id that OnRdpClick needs.
                        var startRdpHyperlink = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteRdp))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteRdpTooltip,
                            Tag = containerInfo.ContainerId,
                            Focusable = false,
                            Style = (Style)Application.Current.MainWindow.FindResource("PasswordListHyperlinkStyle")
                        };

                        startRdpHyperlink.Click += OnRdpClick;
                        tb.Inlines.Add(startRdpHyperlink);
                        break;

                    case MtoContainerInfoFieldType.InfoFieldTypeSsh:
                        var startSshHyperlink = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteSsh))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteSshTooltip,
                            Tag = containerInfo.ContainerId,
                            Focusable = false,
                            Style = (Style)Application.Current.MainWindow.FindResource("PasswordListHyperlinkStyle")
                        };

                        startSshHyperlink.Click += OnSshClick;
                        tb.Inlines.Add(startSshHyperlink);
                        break;

                    case MtoContainerInfoFieldType.InfoFieldTypeSso:

                        var startSsoHyperlink = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteSso))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteSsoTooltip,
                            Tag = containerInfo.ContainerId,
                            Focusable = false,
                            Style = (Style)Application.Current.MainWindow.FindResource("PasswordListHyperlinkStyle")
                        };

                        startSsoHyperlink.Click += OnSsoClick;
                        tb.Inlines.Add(startSsoHyperlink);
                        break;

                    case MtoContainerInfoFieldType.InfoFieldTypeDate:
                        // A date field without a value adds nothing. "{0:D}" is the long date
                        // pattern of the current thread's culture.
                        if (containerInfo.ValueDate.HasValue)
                        {
                            var cultureInfo = Thread.CurrentThread.CurrentCulture;
                            tb.Inlines.Add(new Run(string.Format(cultureInfo, "{0:D}", containerInfo.ValueDate.Value)));
                        }
                        break;

                    case MtoContainerInfoFieldType.InfoFieldTypeFtp:
                        try
                        {
                            // Validity is checked with Uri.IsWellFormedUriString as an absolute
                            // URI, not with IsValidUrl as in the URL case.
                            var url = JalrotorStringFunc.CheckAndCorrectUrl(containerInfo.Value);
                            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                                break;

                            // The link text comes from Text, not Value. There is no Tag, so
                            // OnUrlClick opens it with a null container, and no list hyperlink
                            // style is applied.
                            var hyperlink = new Hyperlink(new Run(containerInfo.Text))
                            {
                                NavigateUri = new Uri(url),
                                ToolTip = url,
                            };

                            hyperlink.Click += OnUrlClick;
                            tb.Inlines.Add(hyperlink);
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Data);
                        }
                        break;

                    default:
                        // Any other field type is shown as its plain value.
                        tb.Inlines.Add(new Run(containerInfo.Value));
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by every element and by all handlers, so the last element to set the attached
        /// SessionId decides the session used in container lookups.
        /// </summary>
        private static SessionId SessionId { get; set; }
        private static void OnSessionIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SessionId = (SessionId)e.NewValue;
        }

        private static IDocumentOperations DocumentOperations { get; set;}
        private static void OnDocumentOperationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DocumentOperations = (IDocumentOperations)e.NewValue;
        }

        private static void OnPhoneClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var hyperlink = (Hyperlink)sender;
            Console.WriteLine("Phone clicked " + hyperlink.NavigateUri);
        }

        /// <summary>
        /// A Tag that is not a Guid ends the handler. The application is selected first, which may
        /// show a dialog, and the container is fetched afterward; if either is null, nothing
        /// starts.
        /// </summary>
        private static void OnRdpClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            if (!(hyperlink?.Tag is Guid containerId))
                return;

            var executeApplication = SelectApplication(containerId, JalrotorApplicationType.MtoApplicationRdp);

            if (executeApplication == null)
                return;

            var container = PasswordHelper.GetContainer(SessionId, containerId);

            if (container == null)
                return;

            PasswordApplicationHelper.StartApplication(executeApplication, container, DocumentOperations, SessionId);
        }

        /// <summary>
        /// Same flow as OnRdpClick, restricted to SSH applications.
        /// </summary>
        private static void OnSshClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            if (!(hyperlink?.Tag is Guid containerId))
                return;

            var executeApplication = SelectApplication(containerId, JalrotorApplicationType.MtoApplicationSsh);

            if (executeApplication == null)
                return;

            var container = PasswordHelper.GetContainer(SessionId, containerId);

            if (container == null)
                return;

            PasswordApplicationHelper.StartApplication(executeApplication, container, DocumentOperations, SessionId);
        }

        /// <summary>
        /// Same flow as OnRdpClick, restricted to SSO applications.
        /// </summary>
        private static void OnSsoClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            if (!(hyperlink?.Tag is Guid containerId))
                return;

            var executeApplication = SelectApplication(containerId, JalrotorApplicationType.MtoApplicationSso);

            if (executeApplication == null)
                return;

            var container = PasswordHelper.GetContainer(SessionId, containerId);

            if (container == null)
                return;

            PasswordApplicationHelper.StartApplication(executeApplication, container, DocumentOperations, SessionId);
        }

        /// <summary>
        /// Shows only a not-supported warning; the container id is checked but not otherwise used.
        /// </summary>
        private static void OnFtpClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            if (!(hyperlink?.Tag is Guid containerId))
                return;

            JalrotorMessageBoxHelper.ShowDialog(ExecuteApplicationViewResource.NotSupportedDesc, ExecuteApplicationViewResource.NotSupported, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
        }

        private static void OnEmailClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            try
            {
                // Starts a process with the mailto URI; any failure is shown to the user instead
                // of propagating.
                Process.Start(hyperlink.NavigateUri.ToString());
            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc);
            }
        }

        private static void OnUrlClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = (Hyperlink)sender;
            if (hyperlink == null)
                return;

            try
            {
                JalrotorContainer container = null;

                // Only URL links carry a container id in Tag, so FTP links reach the browser
                // helper with a null container.
                if (hyperlink.Tag is Guid containerId)
                    container = PasswordHelper.GetContainer(SessionId, containerId);

                // The browser helper gets App.Client.SessionId, while the container lookup above
                // uses the attached SessionId.
                WebBrowserHelper.OpenUrlInWebBrowser(hyperlink.NavigateUri.ToString(), App.Client.SessionId, container);
            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc);
            }
        }

        // If forceSelection = false, the selection dialog will not be opened if there is only one item to select.
        // If forceSelection = true, the selection dialog will always be opened.
        private static JalrotorApplication SelectApplication(Guid parentId, JalrotorApplicationType applicationType, bool forceSelection = false)
        {
            // dialogClose is captured before the view model is built, so its closeAction callback
            // can close the dialog. executeApplication is captured too, and the callback sets it
            // only when the dialog was not canceled.
            Action dialogClose;
            JalrotorApplication executeApplication = null;

            using (var windowDialogService = new WpfUiWindowDialogService())
            {
                dialogClose = windowDialogService.Close;

                using (var viewModel = new ExecuteApplicationViewModel(
                           applicationType: applicationType,
                           parentId: parentId,
                           closeAction: (canceled, selectedApplication) =>
                           {
                               if (!canceled)
                                   executeApplication = selectedApplication;

                               dialogClose();
                           }))
                {
                    // With no linked applications, a warning naming the application type is shown
                    // and null is returned. A type other than the three listed leaves that name
                    // empty.
                    if (viewModel.Model.Applications.Count < 1)
                    {
                        var applicationTypeText = "";

                        switch (applicationType)
                        {
                            case JalrotorApplicationType.MtoApplicationRdp:
                                applicationTypeText = ExecuteApplicationViewResource.NoLinkedApplicationRdp;
                                break;
                            case JalrotorApplicationType.MtoApplicationSso:
                                applicationTypeText = ExecuteApplicationViewResource.NoLinkedApplicationSso;
                                break;
                            case JalrotorApplicationType.MtoApplicationSsh:
                                applicationTypeText = ExecuteApplicationViewResource.NoLinkedApplicationSsh;
                                break;
                        }

                        JalrotorMessageBoxHelper.ShowDialog(string.Format(ExecuteApplicationViewResource.NoLinkedApplicationsDesc, applicationTypeText), ExecuteApplicationViewResource.NoLinkedApplications, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
                        return null;
                    }
                    else if (forceSelection || viewModel.Model.Applications.Count > 1)
                        windowDialogService.ShowDialog(ExecuteApplicationViewResource.SelectApplication, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(400, 500));
                    else
                        executeApplication = viewModel.Model.Applications.FirstOrDefault();
                }
            }

            // Both using blocks have disposed the view model and the dialog service by this point;
            // only the chosen application, or null, is returned.
            return executeApplication;
        }
    }
}
