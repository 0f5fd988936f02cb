using System;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using CalbeTix.Language;
using PsrClientLayer;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Edits one database profile; closing hands it back with whether it was saved.
    /// </summary>
    public class SsoDatabaseProfileWindow : DXWindow
    {
        private bool _saved;

        public SsoDatabaseProfileWindow(DatabaseProfileSettings profile, Action<DatabaseProfileSettings, bool> closeAction)
        {
            Title = SsoLoginViewResource.DatabaseProfile;
            Width = 400;
            Height = 500;
            DataContext = profile;
            Content = profile;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, (sender, args) => Save()));
            Closed += (sender, args) => closeAction?.Invoke(profile, _saved);
        }

        public void Save()
        {
            _saved = true;
            Close();
        }
    }
}
