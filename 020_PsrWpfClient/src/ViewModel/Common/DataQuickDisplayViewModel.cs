using System;
using System.Timers;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Frame of a quick display around a preview. Opened by holding space, it stays open while
    /// KeepOpen keeps being called and closes shortly after the key is released.
    /// </summary>
    public class DataQuickDisplayViewModel : PsrViewModelBase
    {
        private readonly Action _close;
        private readonly Timer _closeTimer = new Timer { Interval = 300, AutoReset = false };

        public DataQuickDisplayViewModel(PsrViewModelBase content, Action close)
        {
            Content = content;
            _close = close;
            _closeTimer.Elapsed += (s, e) => RunOnUiThread(() => _close?.Invoke());
        }

        public PsrViewModelBase Content { get; }

        public double GetWindowWidth => 800;

        public double GetWindowHeight => 600;

        public double GetWindowMinWidth => 400;

        public double GetWindowMinHeight => 300;

        public void KeepOpen()
        {
            _closeTimer.Stop();
            _closeTimer.Start();
        }

        public override void Dispose()
        {
            base.Dispose();
            _closeTimer.Dispose();
        }
    }
}
