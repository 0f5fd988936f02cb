using System;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using CalbeTix.Language;
using PsrClientLayer;
using PsrClientLayer.Interfaces;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Edits the agent's settings; closing reports whether they were saved.
    /// </summary>
    public class SsoOptionsWindow : DXWindow
    {
        private readonly Action<bool> _closed;
        private bool _saved;

        public SsoOptionsWindow(Action<bool> closed)
        {
            _closed = closed;
            Title = SsoOptionsViewResource.Settings;
            Width = 400;
            Height = 500;
            DataContext = CurrentSession.GetSettings<IApplicationSettings>();
            Content = DataContext;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, (sender, args) => Save()));
            Closed += (sender, args) => _closed?.Invoke(_saved);
        }

        public void Save()
        {
            CurrentSession.SaveSettings();
            _saved = true;
            Close();
        }
    }
}
