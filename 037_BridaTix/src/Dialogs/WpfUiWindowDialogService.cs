using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using BridaTix.Controls;
using BridaTix.Interfaces;

namespace BridaTix.Dialogs
{
    /// <summary>
    /// Shows a view model in a modal window; the view comes from the data templates of the
    /// application. Buttons and checkbox supplied by the content are shown below it.
    /// </summary>
    public class WpfUiWindowDialogService : IDisposable
    {
        private Window _window;

        /// <summary>
        /// The caller's member name, file and line only tell where the dialog is opened from.
        /// </summary>
        public WpfUiWindowDialogService([CallerMemberName] string callerMemberName = null, [CallerFilePath] string callerFilePath = null, [CallerLineNumber] int callerLineNumber = 0)
        {
        }

        public bool? ShowDialog(string title, object viewModel, double scale = 1, DialogOptions options = null)
        {
            _window = CreateWindow(title, viewModel, scale, options ?? new DialogOptions(0));
            return _window.ShowDialog();
        }

        /// <summary>
        /// Shows the window without waiting; the content closes it through Close.
        /// </summary>
        public void Show(string title, object viewModel, double scale = 1, DialogOptions options = null)
        {
            _window = CreateWindow(title, viewModel, scale, options ?? new DialogOptions(0));
            _window.Show();
        }

        public void Close()
        {
            _window?.Close();
        }

        public void Dispose()
        {
            Close();
            _window = null;
        }

        private Window CreateWindow(string title, object viewModel, double scale, DialogOptions options)
        {
            var window = new Window
            {
                Title = title,
                DataContext = viewModel,
                WindowStyle = options.WindowStyle,
                ResizeMode = options.AllowResize ? ResizeMode.CanResize : ResizeMode.NoResize,
                SizeToContent = options.Width > 0 && options.Height > 0 ? SizeToContent.Manual
                    : options.Width > 0 ? SizeToContent.Height : options.Height > 0 ? SizeToContent.Width : SizeToContent.WidthAndHeight,
                MinWidth = options.MinWidth * scale,
                MinHeight = options.MinHeight * scale,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            if (options.Width > 0)
                window.Width = options.Width * scale;
            if (options.Height > 0)
                window.Height = options.Height * scale;

            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsVisible)
                window.Owner = owner;

            var panel = new DockPanel { LayoutTransform = new ScaleTransform(scale, scale) };
            var footer = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            DockPanel.SetDock(footer, Dock.Bottom);
            panel.Children.Add(footer);

            if (viewModel is IDialogCheckbox dialogCheckbox && dialogCheckbox.DialogCheckbox != null)
            {
                var checkBox = new CheckBox { Content = dialogCheckbox.DialogCheckbox.Text, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
                checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(DialogCheckbox.IsChecked)) { Source = dialogCheckbox.DialogCheckbox, Mode = BindingMode.TwoWay });
                footer.Children.Add(checkBox);
            }

            // A message box shows its own buttons (its template), also where it is a window's whole content.
            var dialogButtons = (viewModel as IDialogButtons)?.DialogButtons;
            if (dialogButtons != null)
            {
                foreach (var dialogButton in dialogButtons)
                {
                    var button = dialogButton.RequireAdminRight ? new UacButton { ButtonText = dialogButton.Text } : new Button();
                    button.Content = dialogButton.Text;
                    button.Command = dialogButton.Command;
                    button.CommandParameter = dialogButton.CommandParameter;
                    button.IsDefault = dialogButton.IsDefault;
                    button.IsCancel = dialogButton.IsCancel;
                    button.MinWidth = 80;
                    button.Margin = new Thickness(4);
                    footer.Children.Add(button);
                }
            }

            if (options.ShowTitle)
            {
                var header = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(8) };
                if (options.ShowIcon && owner?.Icon != null)
                    header.Children.Add(new Image { Source = owner.Icon, Width = 16, Height = 16, Margin = new Thickness(0, 0, 6, 0) });
                header.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.SemiBold });
                DockPanel.SetDock(header, Dock.Top);
                panel.Children.Add(header);
            }

            if (options.OnSpaceKeyHeld != null)
                window.PreviewKeyDown += (sender, args) => { if (args.Key == System.Windows.Input.Key.Space && args.IsRepeat) options.OnSpaceKeyHeld(); };

            panel.Children.Add(new ContentControl { Content = viewModel, Focusable = false });
            window.Content = panel;

            // The content closes its dialog through these callbacks.
            if (viewModel is IMessageBoxCustomContent customContent && customContent.CloseAction == null)
                customContent.CloseAction = window.Close;
            if (viewModel is IDialogResultVmHelper resultHelper)
                resultHelper.DialogResultTrueEvent += (sender, args) => window.DialogResult = true;

            return window;
        }
    }
}
