using System;
using DraviTro;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrWpfClient.ViewModel.Common;
using Xunit;

namespace Security.Tests.PsrWpfClient
{
    public class IntervalConfigurationTests
    {
        [Fact]
        public void FirstTypeChangeAfterLoadingAMinuteIntervalIsApplied()
        {
            // The interval binding asks for the session it belongs to; none is open here.
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                var dialog = new IntervalConfigurationViewModel(showButtons: false);
                dialog.LoadFromInterval(new IntervalBinding(new MtoIntervalMinutes(DateTime.Now), false));

                dialog.SelectedIntervalTypeIndex = 1;
                dialog.IntervalTypeChangedCommand.Execute(null);

                Assert.IsType<MtoIntervalHours>(dialog.Interval.Interval);
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
