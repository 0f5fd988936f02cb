using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using IxleTia;
using Microsoft.Win32;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrSsoClient.ViewModel;
using Xunit;

namespace Security.Tests.PsrSsoClient
{
    public class SsoLoginViewModelTests
    {
        [Fact]
        public void TheLoginOffersTheSettingsProfilesThenTheRegistryProfilesAndSelectsTheLastUsed()
        {
            const string profilesKey = JalrotorRegistryConst.Psr8RegistryPath + @"\DatabaseProfiles\";
            var name = "admin-" + Guid.NewGuid();
            var id = Guid.NewGuid();
            using (var key = Registry.CurrentUser.CreateSubKey(profilesKey + name))
            {
                key.SetValue("Id", id.ToString());
                key.SetValue("DatabaseName", "AdminDb");
            }

            var sessionId = new SessionId(Guid.NewGuid().ToString());
            CurrentSession.OnSessionIdRequest = () => sessionId;
            var settings = new ClientSettings { LastDatabaseProfileId = id, DatabaseProfiles = new List<DatabaseProfileSettings> { new DatabaseProfileSettings { ProfileName = "Own" } } };
            CurrentSession.CreateSession(sessionId, ApplicationType.Wpf, settings, () => { }, () => null);
            // The shared login view model holds WPF image types, which Mono cannot load: the view model is
            // made without it, and Prepare stops where it hands over to it, after the profiles.
            var login = (SsoLoginViewModel)FormatterServices.GetUninitializedObject(typeof(SsoLoginViewModel));
            typeof(SsoLoginViewModel).GetField("<LoginModel>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(login, new LoginModel());
            try
            {
                try
                {
                    login.Prepare();
                }
                catch (NullReferenceException)
                {
                }

                Assert.Equal(new[] { "Own", name }, login.LoginModel.DatabaseProfiles.Select(p => p.ProfileName));
                Assert.True(login.LoginModel.SelectedDatabaseProfile.RegistryProfile);
                Assert.Equal("AdminDb", login.LoginModel.SelectedDatabaseProfile.DatabaseName);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(profilesKey + name, false);
            }
        }
    }
}
