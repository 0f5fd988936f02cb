using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Preview of one password: the container is loaded anew and bound; its secrets are shown on demand.
    /// </summary>
    public class PasswordPreviewModel : PreviewModel<JalrotorContainer>
    {
        private ContainerBinding _password;
        private bool _passwordsVisible;

        public PasswordPreviewModel(SessionId sessionId, bool isQuickView) : base(sessionId, isQuickView)
        {
        }

        public bool IsHeaderVisible { get; set; } = true;

        public ContainerBinding Password
        {
            get => _password;
            private set => SetProperty(ref _password, value, nameof(Password));
        }

        public override void ChangeData(JalrotorContainer password)
        {
            base.ChangeData(password == null ? null : Session.ContainerHandler.GetContainer(password.Id));
            _passwordsVisible = false;
            Password = Data == null ? null : new ContainerBinding(SessionId, Data);
        }

        /// <summary>
        /// Toggles between showing and hiding the secrets; showing decrypts them with the given reason.
        /// </summary>
        public void ShowOrHidePasswordValues(string reason)
        {
            if (Password == null)
                return;
            _passwordsVisible = !_passwordsVisible;
            foreach (var item in Password.ContainerItems)
            {
                item.ShowOrHidePasswordValues(_passwordsVisible, reason);
            }
        }
    }
}
