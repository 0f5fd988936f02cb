using System;
using System.Threading;
using AlleLio.Language;
using AlleRo;
using BridaTix.ViewModel;
using Xunit;

namespace Security.Tests.BridaTixPart
{
    public class ConnectionLostViewModelTests
    {
        private class OfflineHealthStatusService : IHealthStatusService
        {
            public int Checks;
            public bool IsServerOnline => false;
            public event EventHandler<HealthstatusEventArgs> ConnectionStatus;

            public void CheckServerStatus(object sender, EventArgs e)
            {
                Checks++;
                ConnectionStatus?.Invoke(this, new HealthstatusEventArgs(this, false));
            }
        }

        [Fact]
        public void AFailedAutomaticRetryDoublesTheInterval()
        {
            var service = new OfflineHealthStatusService();
            using (var changed = new ManualResetEventSlim())
            using (var viewModel = new ConnectionLostViewModel("lost", service, 1, () => { }))
            {
                Assert.Equal("NextConnectionRetry 5", viewModel.NextIntervalText);
                viewModel.PropertyChanged += (s, e) => changed.Set();

                // The first automatic retry runs after 5 s.
                Assert.True(changed.Wait(TimeSpan.FromSeconds(15)));
                Assert.Equal(1, service.Checks);
                Assert.Equal(string.Format(ConnectionLostViewResource.NextConnectionRetry, 10), viewModel.NextIntervalText);
            }
        }
    }
}
