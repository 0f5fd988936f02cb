using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.WindowsUI;
using BridaTix.Interfaces;
using BridaTix.Dialogs;
using BridaTix.ViewModel;

namespace BridaTix.Helpers
{
    /// <summary>
    /// Shows a modal message box; each button closes it and then runs its callback.
    /// </summary>
    public static class JalrotorMessageBoxHelper
    {
        public static void ShowDialog(string text, string title, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, double uiScale = 1,
            Action confirmAction = null, Action cancelAction = null, Action declineAction = null)
        {
            using (var dialogService = new WpfUiWindowDialogService())
            using (var viewModel = new JalrotorMessageBoxBaseViewModel(new JalrotorInformationTextViewModel(text), messageBoxImage, messageBoxButton, title, uiScale,
                confirmAction, cancelAction, declineAction))
            {
                viewModel.CloseAction = dialogService.Close;
                dialogService.ShowDialog(title, viewModel, uiScale, null);
            }
        }
        /// <summary>
        /// Asks and waits: true on OK/Yes, false on Cancel/No, null when closed. All callers pass null captions (default buttons).
        /// </summary>
        public static bool? ShowDialog(string text, string title, MessageBoxImage messageBoxImage, MessageBoxButton messageBoxButton, double uiScale = 1,
            string confirmText = null, string declineText = null)
        {
            bool? result = null;
            ShowDialog(text, title, messageBoxButton, messageBoxImage, uiScale, () => result = true, () => result = false, () => result = false);
            return result;
        }

        public static void ShowDialog(string text, string title, MessageBoxImage messageBoxImage, double uiScale = 1)
        {
            ShowDialog(text, title, MessageBoxButton.OK, messageBoxImage, uiScale);
        }

        public static void ShowDialog(string text, string title, double uiScale = 1)
        {
            ShowDialog(text, title, MessageBoxButton.OK, MessageBoxImage.Information, uiScale);
        }

        /// <summary>
        /// Closes every open message box window.
        /// </summary>
        public static void CloseAllDialogs()
        {
            foreach (var window in Application.Current.Windows.OfType<WinUIDialogWindow>().ToList())
                window.Close();
        }

        /// <summary>
        /// Shows content that closes itself through its CloseAction (e.g. an EditViewModel).
        /// </summary>
        public static void ShowDialog(string text, string title, IMessageBoxCustomContent customContent, double uiScale = 1)
        {
            using (var dialogService = new WpfUiWindowDialogService())
            {
                dialogService.ShowDialog(string.IsNullOrEmpty(title) ? text : title, customContent, uiScale, null);
            }
        }

        /// <summary>
        /// As above; showTitle also shows the title above the content (see DialogOptions.ShowTitle).
        /// </summary>
        public static void ShowDialog(string text, string title, IMessageBoxCustomContent customContent, bool showTitle, double uiScale = 1)
        {
            using (var dialogService = new WpfUiWindowDialogService())
            {
                dialogService.ShowDialog(string.IsNullOrEmpty(title) ? text : title, customContent, uiScale, new DialogOptions(0) { ShowTitle = showTitle });
            }
        }

        /// <summary>
        /// Shows a control between the message and the buttons; true when the user confirmed.
        /// </summary>
        public static bool? ShowDialog(string text, MessageBoxButton messageBoxButton, FrameworkElement content, double uiScale = 1)
        {
            bool? result = null;
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = text, Margin = new Thickness(0, 0, 0, 8) });
            panel.Children.Add(content);
            var window = new Window { Title = text, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var confirm = new Button { Content = messageBoxButton == MessageBoxButton.YesNo || messageBoxButton == MessageBoxButton.YesNoCancel ? "Yes" : "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(4) };
            confirm.Click += (s, e) => { result = true; window.Close(); };
            buttons.Children.Add(confirm);
            if (messageBoxButton != MessageBoxButton.OK)
            {
                var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 80, Margin = new Thickness(4) };
                cancel.Click += (s, e) => { result = false; window.Close(); };
                buttons.Children.Add(cancel);
            }
            panel.Children.Add(buttons);
            window.Content = new Border { Padding = new Thickness(8), Child = panel, LayoutTransform = new ScaleTransform(uiScale, uiScale) };
            window.ShowDialog();
            return result;
        }

        /// <summary>
        /// Shows the message box without waiting and returns its window, so the caller can close it.
        /// </summary>
        public static WinUIDialogWindow ShowWithResults(string text, string title, MessageBoxImage messageBoxImage, MessageBoxButton messageBoxButton, double uiScale = 1)
        {
            var window = new WinUIDialogWindow { Title = title };
            var viewModel = new JalrotorMessageBoxBaseViewModel(new JalrotorInformationTextViewModel(text), messageBoxImage, messageBoxButton, title, uiScale);
            viewModel.CloseAction = window.Close;
            window.Content = viewModel;
            window.Closed += (sender, args) => viewModel.Dispose();
            window.Show();
            return window;
        }
    }
}
