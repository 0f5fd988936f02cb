using System;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrWpfClient.ViewModel.PasswordReset;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrWpfClient
{
    public class PasswordResetFooterTests
    {
        [Fact]
        public void ChangingToNoDataEmptiesTheListedPasswordResets()
        {
            // The model asks for the session it belongs to; none is open here.
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                var footer = new DataFooterPasswordResetViewModel(null);
                footer.Model.PasswordResets.Add(new JalrotorPasswordReset { Id = Guid.NewGuid() });

                footer.ChangeData(null);

                Assert.Empty(footer.Model.PasswordResets);
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
