using System;
using System.ComponentModel;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class DatabaseProfileModelTests
    {
        [Fact]
        public void TheProfileWindowRefusesABlankHostAndSavesGoodValuesTrimmed()
        {
            var profile = new DatabaseProfileSettings { ProfileName = "Own", HostIp = "server", DatabaseName = "Db" };
            // The model takes the agent's session id, as SsoClient's start hands it on.
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            var model = new DatabaseProfileModel(profile) { DatabaseName = " Other ", HostIp = " " };
            CurrentSession.OnSessionIdRequest = previousRequest;

            Assert.Null(model.SaveProfile());
            Assert.NotEmpty(((INotifyDataErrorInfo)model).GetErrors(nameof(model.HostIp)));
            Assert.Equal(("server", "Db"), (profile.HostIp, profile.DatabaseName));

            model.HostIp = " host ";
            Assert.Same(profile, model.SaveProfile());
            Assert.Equal(("Own", "host", "Other"), (profile.ProfileName, profile.HostIp, profile.DatabaseName));
        }
    }
}
