/*
 * Code-behind for a XAML control that shows a password list entry; beyond InitializeComponent it
 * has no logic and exposes seven dependency properties (the item, document operations, session id,
 * two commands and two flags) for a hosting view to set or bind. Reference-typed properties
 * default to null and both flags to false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Mvvm;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PrisaRio;
using QuaveVia.PsrService;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for PasswordOutlookViewControl.xaml
    /// </summary>
    public partial class PasswordOutlookViewControl : UserControl
    {

        public PasswordOutlookViewControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The CLR wrappers only forward to GetValue/SetValue; XAML and bindings call SetValue
        /// directly, so code added to these setters would not run on bound updates, while property
        /// metadata callbacks would.
        /// </summary>
        public PasswordListItem Password
        {
            get => (PasswordListItem)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// The registration name comes from nameof(Password) so it matches the wrapper, which WPF
        /// needs for XAML and bindings to find the property; the default null means no item is
        /// shown until one is set.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
            nameof(Password), typeof(PasswordListItem), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(null));

        public IDocumentOperations DocumentOperations
        {
            get => (IDocumentOperations)GetValue(DocumentOperationsProperty);
            set => SetValue(DocumentOperationsProperty, value);
        }

        public static readonly DependencyProperty DocumentOperationsProperty = DependencyProperty.Register(
            nameof(DocumentOperations), typeof(IDocumentOperations), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(null));

        public SessionId SessionId
        {
            get => (SessionId)GetValue(SessionIdProperty);
            set => SetValue(SessionIdProperty, value);
        }

        public static readonly DependencyProperty SessionIdProperty = DependencyProperty.Register(
            nameof(SessionId), typeof(SessionId), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(null));

        /// <summary>
        /// The property is typed DelegateCommand from DevExpress.Mvvm, so a bound source must
        /// supply that concrete type, not just any ICommand.
        /// </summary>
        public DelegateCommand ShowNotificationsListCommand
        {
            get => (DelegateCommand)GetValue(ShowNotificationsListCommandProperty);
            set => SetValue(ShowNotificationsListCommandProperty, value);
        }

        public static readonly DependencyProperty ShowNotificationsListCommandProperty = DependencyProperty.Register(
            nameof(ShowNotificationsListCommand), typeof(DelegateCommand), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(null));
        public DelegateCommand NotifyTriggerCommand
        {
            get => (DelegateCommand)GetValue(NotifyTriggerCommandProperty);
            set => SetValue(NotifyTriggerCommandProperty, value);
        }

        public static readonly DependencyProperty NotifyTriggerCommandProperty = DependencyProperty.Register(
            nameof(NotifyTriggerCommand), typeof(DelegateCommand), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(null));

        /// <summary>
        /// The bool cast on GetValue is safe because the registered default is false, never null.
        /// </summary>
        public bool ShowIcon
        {
            get => (bool)GetValue(ShowIconProperty);
            set => SetValue(ShowIconProperty, value);
        }

        public static readonly DependencyProperty ShowIconProperty = DependencyProperty.Register(
            nameof(ShowIcon), typeof(bool), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(false));

        public bool IsSimpleModeList
        {
            get => (bool)GetValue(IsSimpleModeListProperty);
            set => SetValue(IsSimpleModeListProperty, value);
        }
        public static readonly DependencyProperty IsSimpleModeListProperty = DependencyProperty.Register(
            nameof(IsSimpleModeList), typeof(bool), typeof(PasswordOutlookViewControl), new UIPropertyMetadata(false));
    }
}
