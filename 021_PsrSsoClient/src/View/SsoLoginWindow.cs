using System;
using System.Threading.Tasks;
using DevExpress.Xpf.Core;
using ElnoTra;
using CalbeTix.Language;
using PsrSsoClient.ViewModel;

namespace PsrSsoClient.View
{
    /// <summary>
    /// The agent's login window; IsClosed tells whether it must be made anew.
    /// </summary>
    public class SsoLoginWindow : DXWindow
    {
        public SsoLoginWindow(Func<string> getSessionId, Action<bool, OmConnectionBase, Guid> finished)
        {
            Title = SsoLoginViewResource.Login;
            Width = 400;
            Height = 600;
            DataContext = new SsoLoginViewModel(getSessionId, finished);
            Content = DataContext;
            Closed += (sender, args) => IsClosed = true;
        }

        public bool IsClosed { get; private set; }

        public Task Prepare()
        {
            return ((SsoLoginViewModel)DataContext).Prepare();
        }
    }
}
