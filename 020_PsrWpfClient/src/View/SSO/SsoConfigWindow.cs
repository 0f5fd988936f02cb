using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm;
using PsrSsoLib;
using PsrSsoServiceLib;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.SSO;

namespace PsrWpfClient.View.SSO
{
    /// <summary>
    /// Topmost window of the single sign-on configuration: the window under the mouse is framed,
    /// a left click on it hands it to the configuration, and Save reports the configuration
    /// through WindowSelectedEvent and closes.
    /// </summary>
    public class SsoConfigWindow : Window
    {
        private readonly WindowHandleSelector _selector = new WindowHandleSelector();
        private readonly DispatcherTimer _mouseTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
        private bool _buttonWasDown;

        public event WindowSelectedEventHandler WindowSelectedEvent;

        public SsoConfigWindow(ObservableCollection<SsoExecuteItem> items)
        {
            ViewModel = new SsoConfigViewModel(items);
            DataContext = ViewModel;
            // The look is the view model's template; its save button binds this window's SaveCommand.
            Content = ViewModel;
            Topmost = true;
            SaveCommand = new DelegateCommand(Save);
            _mouseTimer.Tick += OnMouseTimerTick;
            _mouseTimer.Start();
            Closed += (s, e) =>
            {
                _mouseTimer.Stop();
                _selector.Destroy();
                ViewModel.Dispose();
            };
        }

        public SsoConfigViewModel ViewModel { get; }

        public DelegateCommand SaveCommand { get; }

        private void OnMouseTimerTick(object sender, EventArgs e)
        {
            var position = System.Windows.Forms.Cursor.Position;
            _selector.UpdateMousePosition(position);
            var buttonDown = System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.Left;
            // A click inside this window is not a selection.
            if (buttonDown && !_buttonWasDown && !IsMouseOver && _selector.GetCurrentHandle() != IntPtr.Zero)
                ViewModel.OnWindowHandleClicked(new User32Window(_selector.GetCurrentHandle(), true, null));
            _buttonWasDown = buttonDown;
        }

        private void Save()
        {
            WindowSelectedEvent?.Invoke(this, new WindowSelectedEventArgs { Config = ViewModel.Config });
            Close();
        }
    }
}
