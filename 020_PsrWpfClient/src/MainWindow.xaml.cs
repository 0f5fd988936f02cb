/*
 * Builds the main window and runs the client's startup sequence. The view model is created,
 * initialized and set as data context, then the XAML is loaded. The tray icon, session-switch
 * handling and a taskbar progress behavior bound to the view model's ProgressValue are wired up.
 * Startup work is then queued on the dispatcher: show the login, start the client communication
 * service, and either leave auto-login to the credential exchange service or check it locally.
 * Loaded handlers apply the application UI scale to grid column choosers and context-menu popups.
 */
using System;
using System.Diagnostics;
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using Hardcodet.Wpf.TaskbarNotification;
using Microsoft.Win32;
using PSRClient.Helpers;
using PrisaRio;
using BridaTix.Helpers;
using PsrWpfClient.Utils.ClientCommunication;
using PsrWpfClient.ViewModel;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private readonly MainWindowViewModel _mainViewModel;

        public MainWindow()
        {
            _mainViewModel = new MainWindowViewModel();
            _mainViewModel.Initialize();
            // Because DataContext is set before InitializeComponent, bindings created while the
            // XAML loads already see the initialized view model.
            DataContext = _mainViewModel;
            InitializeComponent();
            PsrNotifyIcon.Icon = App.Client.ApplicationIcon;
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
            var taskbarIntegration = new TaskbarButtonService { ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal };
            // The binding has no explicit source and a PropertyChanged trigger, so taskbar
            // progress follows the view model's ProgressValue as it changes.
            var binding = new System.Windows.Data.Binding { Path = new PropertyPath(nameof(MainWindowViewModel.ProgressValue)), UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged };
            System.Windows.Data.BindingOperations.SetBinding(taskbarIntegration, TaskbarButtonService.ProgressValueProperty, binding);
            Interaction.GetBehaviors(this).Add(taskbarIntegration);


            // The lambda is async, so Invoke returns once it reaches its first pending await, and
            // the constructor does not wait for login to finish.
            System.Windows.Application.Current.Dispatcher.Invoke(async () =>
            {
                await _mainViewModel.ShowLogin(true);

                try
                {
                    // If the communication service fails to start, the exception is swallowed and
                    // startup continues.
                    var comService = new ClientCommunicationService(Process.GetCurrentProcess().Id, (MainWindowViewModel)DataContext);
                    comService.StartService();
                }
                catch
                {
                    //ignore
                }

                // Missing settings count as a deactivated service, so auto-login is then checked
                // locally.
                bool shouldCheckAutologinIfCredentialExchangeIsRunning = App.Client.LoadSettings()?.IsCredentialExchangeServiceActivated == true;

                // Stays false only when the exchange service is activated and reports running; a
                // false result or an exception both fall back to the local check.
                bool canCheckAutologinLocally = false;
                try
                {
                    if (shouldCheckAutologinIfCredentialExchangeIsRunning)
                    {
                        // If CredentialExchange is online dont do anything, autologin will be done by CredentialExchange
                        bool isCredentialExchangeRunning = await App.Client.StartCredentialsExchangeService();
                        if (!isCredentialExchangeRunning)
                        {
                            canCheckAutologinLocally = true;
                        }
                    }
                    else
                    {
                        canCheckAutologinLocally = true;
                    }
                }
                catch (Exception ex)
                {
                    canCheckAutologinLocally = true;
                    PsrTrace.ReportMessage(null, "error in StartCredentialsExchangeService", ex, PsrTraceCategories.CredentialExchangeService);
                }

                if (canCheckAutologinLocally)
                {
                    try
                    {
                        PerformAutologinIfAvailible();
                    }
                    catch (Exception ex)
                    {
                        PsrTrace.ReportMessage(null, "error in PerformAutologinIfAvailible", ex);
                    }
                }

                // Cleared after either auto-login path, including when the errors above were
                // caught and logged.
                App.Client.AutoLoginCheckIncoming = false;
            });
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // A remote disconnect closes the backstage, a lock or unlock resets keyboard key
            // states, and other reasons are ignored.
            if (e.Reason == SessionSwitchReason.RemoteDisconnect)
            {
                _mainViewModel.CloseBackStage();
            }
            else if (e.Reason == SessionSwitchReason.SessionLock || e.Reason == SessionSwitchReason.SessionUnlock)
            {
                App.Client?.KeyboardHelper?.ResetKeyStates();
            }
        }

        private void PerformAutologinIfAvailible()
        {
            if (!App.Client.IgnoreAutoLogin)
            {
                // BeginInvoke queues the check at Normal priority without waiting, so it runs
                // after the current startup work yields.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    // Check for Login status on the main thread before login attempt.
                    _mainViewModel?.LoginViewModel?.CheckAutologin();
                }));
            }
        }

        private void ExtendedColumnChooserControl_Loaded(object sender, RoutedEventArgs e)
        {
            WindowScalingHelper.SetScaleForGridColumnChooser(sender as DependencyObject, _mainViewModel.ApplicationUiScale);
        }

        private void BarPopupBorderControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Senders of any other type are ignored.
            if (!(sender is DevExpress.Xpf.Bars.BarPopupBorderControl barPopupBorderControl))
            {
                return;
            }

            WindowScalingHelper.SetScaleForContextMenu(barPopupBorderControl, _mainViewModel.ApplicationUiScale);
        }
    }
}
