using System;
using System.Timers;
using System.Windows.Input;
using DevExpress.Mvvm;
using AlleRo;
using PrisaRio;
using AlleLio.Language;
using BridaTix.ExceptionHandling;
using BridaTix.Helpers;

namespace BridaTix.ViewModel;

public class ConnectionLostViewModel : ViewModelBase, IDisposable
{
    private readonly Timer _connectionLostTimer;
    private readonly IHealthStatusService _healthStatusService;
    private readonly Action _shutdownAction;
    private int _interval;
    private bool _isManualCheck;
    private bool _handleConnectionChangedEvent;
    private string _nextIntervalText;
    private ICommand _checkHealthStatusCommand;
    private ICommand _shutdownCommand;

    /// <summary>
    ///     Viewmodel instance for the connection lost view
    /// </summary>
    /// <param name="errorText">Error text</param>
    /// <param name="shutdownAction">Delegate which should be called for the "Shutdown" button</param>
    public ConnectionLostViewModel(string errorText, IHealthStatusService healthStatusService, double uiScale, Action shutdownAction)
    {
        _shutdownAction = shutdownAction ?? throw new ArgumentNullException(nameof(shutdownAction));
        ErrorText = errorText;
        _healthStatusService = healthStatusService;
        // The first retry happens after 5 s. Later intervals come from the table in
        // OnServerConnectionStatusChanged.
        _interval = 5000;
        _nextIntervalText = string.Format(ConnectionLostViewResource.NextConnectionRetry, _interval / 1000);
        UiScale = uiScale;

        // The timer fires once per start (AutoReset false). The status handler restarts it after
        // each failed automatic check.
        _connectionLostTimer = new Timer
        {
            Interval = _interval,
            AutoReset = false,
            Enabled = false
        };

        _connectionLostTimer.Elapsed += ConnectionLostTimerElapsed;

        if (_healthStatusService != null)
        {
            _healthStatusService.ConnectionStatus += OnServerConnectionStatusChanged;
        }

        _connectionLostTimer.Start();
    }
        
    public double UiScale { get; }
    public string ErrorText { get; }

    /// <summary>
    /// In AutoReconnect mode, this property will contain the information text about the current and
    /// the next retry interval. 
    /// </summary>
    public string NextIntervalText
    {
        get => _nextIntervalText;
        private set => SetProperty(ref _nextIntervalText, value, () => NextIntervalText);
    }

    private bool _showReconnectButton = true;

    /// <summary>
    /// Enables and disables auto reconnect.
    /// </summary>
    public bool ShowReconnectButton
    {
        get => _showReconnectButton; 
        set
        {
            SetProperty(ref _showReconnectButton, value, () => ShowReconnectButton);
            // Hiding the reconnect button stops automatic retries. Showing it restarts the timer
            // with the current interval.
            UpdateTimerState();
        }
    }

    public ICommand CheckHealthStatusCommand
    {
        get
        {
            return _checkHealthStatusCommand ?? (_checkHealthStatusCommand = new DelegateCommand(() =>
            {
                CheckHealthStatus(true);
            }, false));
        }
    }

    public ICommand ShutdownCommand
    {
        get
        {
            return _shutdownCommand ?? (_shutdownCommand = new DelegateCommand(() =>
            {
                _shutdownAction.Invoke();
            }, false));
        }
    }

    private void CheckHealthStatus(bool isManualCheck = false)
    {
        try
        {
            _handleConnectionChangedEvent = true;
            // A manual check leaves the running timer and the interval unchanged.
            _isManualCheck = isManualCheck; 
            _healthStatusService?.CheckServerStatus(null, null);
        }
        catch (Exception e)
        {
            DebugHelper.AddDebugEntry(e, PsrTraceCategories.Data);
        }
    }

    private void UpdateTimerState()
    {
        if (!ShowReconnectButton)
        {
            _connectionLostTimer?.Stop();
            return;
        }
        _connectionLostTimer?.Start();
    }

    private void ConnectionLostTimerElapsed(object sender, EventArgs e)
    {
        _handleConnectionChangedEvent = true;
        CheckHealthStatus();
    }

    /// <summary>
    /// An offline event that did not come from one of this model's own checks is ignored, while
    /// online events are always handled. While the reconnect button is hidden, every event is
    /// ignored.
    /// </summary>
    private void OnServerConnectionStatusChanged(object sender, HealthstatusEventArgs e)
    {
        if (!ShowReconnectButton || (!_handleConnectionChangedEvent && !e.IsServerOnline))
        {
            return;
        }

        if (!_isManualCheck)
        {
            _connectionLostTimer.Stop();
        }

        if (e.IsServerOnline)
        {
            ExceptionNotificationHelperBase.ClosePendingConnectionLostDialog();
        }
        else if (!_isManualCheck)
        {
            // The interval doubles on each failed automatic check, 5 → 10 → 20 → 40 s, then jumps
            // to 60 s and stays there, since 60000 has no case.
            switch (_interval)
            {
                case 5000:
                    _interval = 10000;
                    break;
                case 10000:
                    _interval = 20000;
                    break;
                case 20000:
                    _interval = 40000;
                    break;
                case 40000:
                    _interval = 60000;
                    break;
            }

            _connectionLostTimer.Interval = _interval;
            NextIntervalText = string.Format(ConnectionLostViewResource.NextConnectionRetry, _interval / 1000);
            _connectionLostTimer.Start();
        }

        // Both flags reset after every handled event, so only the next check's result is
        // attributed to the pending request.
        _isManualCheck = false;
        _handleConnectionChangedEvent = false;
    }

    /// <summary>
    /// The timer is neither stopped nor disposed here, so a pending Elapsed can still trigger a
    /// check.
    /// </summary>
    public void Dispose()
    {
        if (_healthStatusService != null)
        {
            _healthStatusService.ConnectionStatus -= OnServerConnectionStatusChanged;
        }
    }
}
