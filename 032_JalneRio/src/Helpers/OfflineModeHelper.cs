/*
 * Rebuilds a user's stored offline database profile after a password change. It draws on the
 * current session's user, database name, offline directory option and RSA keys. It removes the
 * existing profiles for that user and database and adds a new one carrying the new password bytes
 * and a lock timeout read from another option. It then writes the profile list back to the
 * registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorsaRo.RSA;
using WelroDex;
using AlleRo;

using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using ElnoTra;
using ElnoTra.Registry;
using QuaveVia.PsrService;
using PsrClientLayer;

using JalrotorStringLib;

namespace JalneRio.Helpers
{
    public class OfflineModeHelper
    {
        #region Password Migration

        public static void UpdateUserPasswordOffline(SessionId sessionId, string password)
        {
            var profileList = OfflineDatabaseProfileList.LoadFromRegistry();
            var hSession = HandlerManager.GetSession(sessionId);

            var userId = hSession.CurrentUserId;

            var dbName = CurrentSession.DatabaseName;
            var userName = CurrentSession.User.UserName;

            var option = hSession.OptionHandler.GetOption("OfflineModeDatabaseDirectory", CurrentSession.User, false, false) as JalrotorOptionString;
            // Verbatim, not interpolated: the braced markers stay literal in the stored connection
            // template.
            var conString = @"Data Source = {CEDBPATH};Persist Security Info = False;Max Buffer Size=10240;Max Database Size=4091;Password={Password}";
            if (option == null || conString == null)
            {
                throw new Exception("UpdateUserPasswordOffline - dir or conString null");
            }
            OmUserKey userKey = new OmUserKey(CurrentSession.CurrentUserKey.Keys.Select(k => new KeyValuePair<Guid, JalrotorRsa>(k.Id, k.Rsa)));
            var directory = OmDatabase.GetDbDirectory(option.ValueString, userId);
            // Deleting first means the new profile replaces, rather than sits beside, earlier ones
            // for this user and database.
            profileList.DeleteAllProfilesForUser(userId, dbName);
            profileList.AddProfile(conString, directory, dbName, userId, userName, userKey, password.GetBytes(), GetLockTimeout(sessionId));
            profileList.SaveToRegistry();
        }

        /// <summary>
        /// Returns the number of days until the offline data is locked.
        /// </summary>
        /// <returns></returns>
        private static TimeSpan GetLockTimeout(SessionId sessionId)
        {
            var option = OptionHelper.GetInstance(sessionId).GetOption("OfflineModeLockTimeout", CurrentSession.User, false, false) as MtoOptionList;
            // The selected list item is parsed to the enum, whose integer value is taken as a
            // number of days.
            return TimeSpan.FromDays((int)EnumUtils<OptionListDefaults.OfflineModeLockTimeouts>.ParseEnum(option?.ValueSelectedItem));
        }
        #endregion Password Migration
    }
}
