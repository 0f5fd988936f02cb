using System.IO;
using System.Security.Cryptography;
using System.Text;
using MtoSerializationLib;
using PsrServiceClientLayer.Authentication.Automatic;
using WelroDex;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// The autologon data of this windows user: a file beside the client config, protected for the
    /// current user, holding the serialized <see cref="AutoLogonData"/>.
    /// </summary>
    public static class AutoLogonUtils
    {
        private static string AutoLogonFilePath => Path.Combine(Path.GetDirectoryName(ConstClient.PsrConfigPath), "autologon.pc8");

        public static bool HasAutoLogonConfigured() => File.Exists(AutoLogonFilePath);

        /// <summary>
        /// Null when no autologon is configured.
        /// </summary>
        public static AutoLogonData GetAutoLogonData()
        {
            if (!HasAutoLogonConfigured())
                return null;

            var json = ProtectedData.Unprotect(File.ReadAllBytes(AutoLogonFilePath), null, DataProtectionScope.CurrentUser);
            return JsonSerializer.DeserializeObject<AutoLogonData>(Encoding.UTF8.GetString(json));
        }
    }
}
