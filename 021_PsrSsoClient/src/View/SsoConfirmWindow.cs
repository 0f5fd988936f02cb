using System;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using PsrSsoClient.ViewModel;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Modal yes/no question; closing reports the answer and the check box state.
    /// </summary>
    public class SsoConfirmWindow : DXWindow
    {
        /// <summary>
        /// The view's yes button; the no button cancels the dialog.
        /// </summary>
        public static readonly RoutedCommand ConfirmCommand = new RoutedCommand();

        public SsoConfirmWindow(string title, string message, string optionalCheckboxText, Action<SsoConfirmViewModel, bool> finished)
        {
            Title = title;
            Width = 400;
            Height = 200;
            var viewModel = new SsoConfirmViewModel(title, message, optionalCheckboxText);
            DataContext = viewModel;
            Content = viewModel;
            CommandBindings.Add(new CommandBinding(ConfirmCommand, (sender, args) => DialogResult = true));
            Closed += (sender, args) => finished?.Invoke(viewModel, DialogResult == true);
        }
    }
}
