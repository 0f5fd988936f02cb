using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Interfaces;

namespace PsrSsoClient.ViewModel
{
    /// <summary>
    /// Lets the user pick one of the given browsers; ConfirmAction acts on SelectedBrowser.
    /// </summary>
    public class SsoSelectBrowserViewModel : IMessageBoxCustomContent, IDialogButtons
    {
        public SsoSelectBrowserViewModel(List<WebBrowserObject> webBrowsers, string title, string text)
        {
            WebBrowsers = webBrowsers;
            Title = title;
            Text = text;
            SelectedBrowser = webBrowsers.Count > 0 ? webBrowsers[0] : null;
            DialogButtons = new ObservableCollection<DialogButton>
            {
                new DialogButton(JalrotorMessageBoxViewResource.Ok, new DelegateCommand(() => ConfirmAction?.Invoke())) { IsDefault = true },
                new DialogButton(JalrotorMessageBoxViewResource.Cancel, new DelegateCommand(() => CloseAction?.Invoke())) { IsCancel = true }
            };
        }

        public ObservableCollection<DialogButton> DialogButtons { get; }

        public List<WebBrowserObject> WebBrowsers { get; }
        public WebBrowserObject SelectedBrowser { get; set; }
        public string Title { get; }
        public string Text { get; }

        public Action ConfirmAction { get; set; }
        public Action CancelAction { get; set; }
        public Action DeclineAction { get; set; }
        public Action CloseAction { get; set; }
    }
}
