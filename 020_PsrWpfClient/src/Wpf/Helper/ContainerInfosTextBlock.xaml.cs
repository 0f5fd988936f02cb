/*
 * Builds the content of one text block from a list of container info fields, as plain runs and
 * hyperlinks, and rebuilds all of it whenever the field list or the demo flag changes. Both
 * dependency properties share one change callback, which calls RefreshContainerInfos to clear the
 * inlines and add them again. URL, email, phone and IP fields become hyperlinks only when their
 * value, or the demo resource that replaces it in demo mode, is a well-formed absolute URI;
 * otherwise they add nothing. FTP, RDP, SSH and SSO fields become hyperlinks with fixed resource
 * labels that carry the container id in Tag. Clicks on URL, IP and email links go to static
 * handlers that open a browser or start the mail URI, and phone clicks only log.
 */
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Controls;
using PsrWpfClient.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Interaktionslogik für ContainerInfosTextBlock.xaml
    /// </summary>
    public partial class ContainerInfosTextBlock : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// The rebuild runs when a new list is assigned, because WPF raises the change callback
        /// only when the property value changes. Adding items to the same list instance therefore
        /// does not refresh the block.
        /// </summary>
        public static readonly DependencyProperty ContainerInfosFieldsProperty =
            DependencyProperty.RegisterAttached("ContainerInfoFields", typeof(List<JalrotorContainerInfoField>), typeof(ContainerInfosTextBlock), new UIPropertyMetadata(null, OnContainerInfosChanged));

        public List<JalrotorContainerInfoField> ContainerInfoFields
        {
            get => (List<JalrotorContainerInfoField>)GetValue(ContainerInfosFieldsProperty);
            set => SetValue(ContainerInfosFieldsProperty, value);
        }

        /// <summary>
        /// Defaults to false. Changing it also rebuilds the block, so the demo resources take the
        /// place of the real values for URL, email, phone and IP fields.
        /// </summary>
        public static readonly DependencyProperty DemoModeProperty =
            DependencyProperty.RegisterAttached("DemoMode", typeof(bool), typeof(ContainerInfosTextBlock), new UIPropertyMetadata(false, OnContainerInfosChanged));

        public bool DemoMode
        {
            get => (bool)GetValue(DemoModeProperty);
            set => SetValue(DemoModeProperty, value);
        }

        #endregion

        public ContainerInfosTextBlock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by both properties. The cast assumes the owner is always this control type.
        /// </summary>
        private static void OnContainerInfosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ContainerInfosTextBlock ctrl = (ContainerInfosTextBlock)d;
            ctrl.RefreshContainerInfos();
        }

        private void RefreshContainerInfos()
        {
            JalrotorTextBlock tb = ContainerInfosBlock;

            // Clearing first means each refresh replaces the previous inlines instead of adding to
            // them. A null list leaves the block empty. Inlines are added back to back, with no
            // separator added here.
            tb.Inlines.Clear();
            if (ContainerInfoFields == null)
                return;

            foreach (JalrotorContainerInfoField infoField in ContainerInfoFields)
            {
                switch (infoField.FieldType)
                {
                    case MtoContainerInfoFieldType.InfoFieldTypeUrl:
                        // The visible link text comes from infoField.Text, while the target and
                        // tooltip come from the value. A value that is not a well-formed absolute
                        // URI leaves this field out completely.
                        string urlStr = DemoMode ? ContainerInfosTextBlockControlResource.DemoURL : infoField.Value;
                        if (Uri.IsWellFormedUriString(urlStr, UriKind.Absolute))
                        {
                            #region Hyperlink Url
                            Run run = new Run(infoField.Text);

                            Hyperlink link = new Hyperlink(run)
                            {
                                NavigateUri = new Uri(urlStr),
                                ToolTip = urlStr
                            };
                            link.Click += OnUrlClick;

                            tb.Inlines.Add(link);
                            #endregion //Hyperlink Url
                        }
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypeEmail:
                        string emailStr = DemoMode ? ContainerInfosTextBlockControlResource.DemoEmail : infoField.Value;
                        // The handler attached below starts the URI only if its scheme is mailto.
                        // Any other well-formed absolute URI still appears as a link, but clicking
                        // it does nothing.
                        if (Uri.IsWellFormedUriString(emailStr, UriKind.Absolute))
                        {
                            #region Hyperlink Email
                            Run run = new Run(infoField.Text);

                            Hyperlink link = new Hyperlink(run)
                            {
                                NavigateUri = new Uri(emailStr), //z.B. mailto:name@domain1.com?subject=Hello%20again
                                ToolTip = emailStr
                            };
                            link.Click += OnEmailClick;

                            tb.Inlines.Add(link);
                            #endregion //Hyperlink Email
                        }
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypePhone:
                        string phoneStr = DemoMode ? ContainerInfosTextBlockControlResource.DemoPhone : infoField.Value;
                        // A valid phone URI is shown as a link. Its click handler only writes to
                        // the console.
                        if (Uri.IsWellFormedUriString(phoneStr, UriKind.Absolute))
                        {
                            #region Hyperlink Telefon
                            Run run = new Run(infoField.Text);

                            Hyperlink link = new Hyperlink(run)
                            {
                                NavigateUri = new Uri(phoneStr), //z.B. tel:01234567 oder tel://0123456(7) (wegen Minimumlänge gerne tel:// nehmen)
                                ToolTip = phoneStr
                            };
                            link.Click += OnPhoneClick;

                            tb.Inlines.Add(link);
                            #endregion //Hyperlink Telefon
                        }
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypeFtp:
                        // The label and tooltip come from resources, and the container id in Tag
                        // is the only field data the link keeps. No NavigateUri or Click handler
                        // is set in this method.
                        Hyperlink hlFtp = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteFtp))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteFtpTooltip,
                            Tag = infoField.ContainerId,
                            Focusable = false
                        };
                        tb.Inlines.Add(hlFtp);
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypeRdp:
                        // Follows the FTP case, using the RDP resources and the same container id
                        // in Tag.
                        Hyperlink hlRdp = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteRdp))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteRdpTooltip,
                            Tag = infoField.ContainerId,
                            Focusable = false
                        };
                        tb.Inlines.Add(hlRdp);
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypeSsh:
                        Hyperlink hlSsh = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteSsh))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteSshTooltip,
                            Tag = infoField.ContainerId,
                            Focusable = false
                        };
                        tb.Inlines.Add(hlSsh);
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypeSso:
                        Hyperlink hlSso = new Hyperlink(new Run(ExecuteApplicationViewResource.ExecuteSso))
                        {
                            ToolTip = ExecuteApplicationViewResource.ExecuteSsoTooltip,
                            Tag = infoField.ContainerId,
                            Focusable = false
                        };
                        tb.Inlines.Add(hlSso);
                        break;


                    case MtoContainerInfoFieldType.InfoFieldTypeIp:
                        string ipStr = DemoMode ? ContainerInfosTextBlockControlResource.DemoIP : infoField.Value;
                        // The value, demo or real, passes through CheckAndCorrectUrl before the
                        // absolute-URI check. The corrected result is what must validate and what
                        // the tooltip and target show.
                        ipStr = JalrotorStringLib.JalrotorStringFunc.CheckAndCorrectUrl(ipStr);
                        if (Uri.IsWellFormedUriString(ipStr, UriKind.Absolute))
                        {
                            #region Hyperlink IP
                            Run run = new Run(infoField.Text);

                            Hyperlink link = new Hyperlink(run)
                            {
                                NavigateUri = new Uri(ipStr), 
                                ToolTip = ipStr
                            };
                            // IP links reuse the URL handler, so they open in the web browser in
                            // the same way as URL fields.
                            link.Click += OnUrlClick;

                            tb.Inlines.Add(link);
                            #endregion //Hyperlink IP
                        }
                        break;


                    default:
                        // Any other field type with a null value adds nothing.
                        if (infoField.Value != null)
                        {
                            // The prefix test ignores case under the current culture. For example,
                            // a value of "Field:xyz" shows infoField.Text, and a value of "xyz"
                            // shows "xyz" itself.
                            if (infoField.Value.StartsWith("field:", StringComparison.CurrentCultureIgnoreCase))
                                tb.Inlines.Add(new Run(infoField.Text));
                            else
                                tb.Inlines.Add(new Run(infoField.Value));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the link target to the console and starts nothing. The null-conditional operator
        /// keeps a missing NavigateUri from throwing.
        /// </summary>
        private static void OnPhoneClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var hyperlink = (Hyperlink) sender;
            Console.WriteLine("Phone clicked "+hyperlink.NavigateUri?.ToString());
            
        }

        private static void OnEmailClick(object sender, RoutedEventArgs e)
        {
            // The scheme check limits Process.Start to mailto URIs. A null or non-mailto target is
            // ignored silently.
            Uri mailUri = ((Hyperlink)sender).NavigateUri;
            if (mailUri != null && mailUri.Scheme == Uri.UriSchemeMailto)
                Process.Start(mailUri.ToString());
        }

        /// <summary>
        /// Every link wired to this handler in this file has a NavigateUri set, so the ToString
        /// call here relies on that.
        /// </summary>
        private static void OnUrlClick(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            try
            {
                // Passes the client's session id along with the URL. Any exception is shown
                // through ShowMessage instead of propagating out of the click event.
                Utils.WebBrowserHelper.OpenUrlInWebBrowser(link.NavigateUri.ToString(), App.Client.SessionId, null);
            }
            catch (Exception ex)
            {
                ex.ShowMessage(true);
            }
        }
    }
}
