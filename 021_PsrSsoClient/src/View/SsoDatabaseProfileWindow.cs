using System;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using CalbeTix.Language;
using PsrClientLayer;
using PsrClientLayer.Models;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Edits one database profile; closing hands it back with whether it was saved. Name, host and
    /// database go through the profile model, which writes them into the profile only when they are valid.
    /// </summary>
    public class SsoDatabaseProfileWindow : DXWindow
    {
        private readonly DatabaseProfileModel _profileModel;
        private DatabaseProfileSettings _savedProfile;

        public SsoDatabaseProfileWindow(DatabaseProfileSettings profile, Action<DatabaseProfileSettings, bool> closeAction)
        {
            Title = SsoLoginViewResource.DatabaseProfile;
            Width = 400;
            Height = 500;
            _profileModel = new DatabaseProfileModel(profile);
            Content = new ContentControl { Content = _profileModel };
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, (sender, args) => Save()));
            Closed += (sender, args) => closeAction?.Invoke(_savedProfile ?? profile, _savedProfile != null);
        }

        /// <summary>
        /// Closes only when the model saved the profile; with errors the window stays open and shows them.
        /// </summary>
        public void Save()
        {
            _savedProfile = _profileModel.SaveProfile();
            if (_savedProfile != null) Close();
        }
    }
}
