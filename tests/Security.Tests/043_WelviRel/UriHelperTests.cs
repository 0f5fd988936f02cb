using System;
using Microsoft.Win32;
using WelviRel;
using Xunit;

namespace Security.Tests.WelviRel
{
    public class UriHelperTests
    {
        [Fact]
        public void RegistersAndUnregistersALinkScheme()
        {
            var scheme = "pstest" + Guid.NewGuid().ToString("N").Substring(0, 8);
            UriHelper.RegisterUriScheme("/opt/psr/Client.exe", scheme, "URL:psr");
            try
            {
                Assert.True(UriHelper.IsOldUriSchemeRegistered(scheme));
                using (var key = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + scheme))
                {
                    Assert.Equal(string.Empty, key.GetValue("URL Protocol"));
                    Assert.Equal("\"/opt/psr/Client.exe\" \"%1\"", key.OpenSubKey("shell\\open\\command").GetValue(null));
                }
            }
            finally
            {
                UriHelper.UnregisterUriScheme(scheme);
            }
            Assert.False(UriHelper.IsOldUriSchemeRegistered(scheme));
            UriHelper.UnregisterUriScheme(scheme);
        }
    }
}
