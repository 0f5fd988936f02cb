using System;
using DevExpress.Xpf.Core;
using PsrSsoClient.ViewModel;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Modal yes/no question; closing reports the answer and the check box state.
    /// </summary>
    public class SsoConfirmWindow : DXWindow
    {
        public SsoConfirmWindow(string title, string message, string optionalCheckboxText, Action<SsoConfirmViewModel, bool> finished)
        {
            Title = title;
            Width = 400;
            Height = 200;
            var viewModel = new SsoConfirmViewModel(title, message, optionalCheckboxText);
            DataContext = viewModel;
            Closed += (sender, args) => finished?.Invoke(viewModel, DialogResult == true);
        }
    }
}
