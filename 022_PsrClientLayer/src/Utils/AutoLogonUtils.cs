using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MtoSerializationLib;
using PsrClientLayer.Handler;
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

        /// <summary>
        /// Stores the logon data of the session's user (its hashes and keys) for this windows user.
        /// </summary>
        public static void ConfigureAutoLogon(SessionId sessionId)
        {
            var connection = HandlerManager.GetSession(sessionId).Connection;
            var data = new AutoLogonData
            {
                UserName = connection.UserName,
                HostIp = connection.HostIp,
                DatabaseName = connection.DatabaseName,
                UserHash = connection.GetUserHash(),
                UserHashSigned = connection.GetUserHashSigned(),
                ServerPublicKey = connection.GetServerPublicKey(),
                UserPrivateKey = connection.GetUserKey().GetRsa().PrivateKey,
                CreateDateTimeUtc = DateTime.UtcNow
            };
            var json = Encoding.UTF8.GetBytes(JsonSerializer.SerializeObject(data));
            File.WriteAllBytes(AutoLogonFilePath, ProtectedData.Protect(json, null, DataProtectionScope.CurrentUser));
        }

        public static void RemoveAutoLogon() => File.Delete(AutoLogonFilePath);
    }
}
