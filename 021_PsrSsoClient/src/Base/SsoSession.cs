/*
 * Holds the state of one SSO session: identifiers, database and user names, templates, online and
 * offline agents, a database logout time and a key helper. The constructor sets only the session
 * id, database name and user name; every other property keeps its default until a caller assigns
 * it.
 */
using PsrClientLayer.Models;
using TelneNia.Model;
using System;
using System.Collections.Generic;

namespace PsrSsoClient.Base
{
    public class SsoSession
    {
        public SsoSession(string id, string databaseName = null, string userName = null)
        {
            SessionId = id;
            DatabaseName = databaseName;
            UserName = userName;
        }

        public string SessionId { get; set; }

        public string OfflineSessionId { get; set; }

        public Guid ConnectionProfileId { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public List<QuaveVia.PsrService.JalrotorApplication> Templates { get; set; }

        public ExtensionAgent Agent { get; set; }

        public OfflineExtensionAgent OfflineAgent { get; set; }

        public LoginLogoutModel OfflineLoginLogoutModel { get; set; }

        public bool Added { get; set; }

        public int DatabaseLogoutTime { get; set; }

        public PsrKeyLib.PsrKeyHelper KeyHelper { get; set; }

        /// <summary>
        /// Delegates to KeyHelper, so it throws NullReferenceException while KeyHelper is
        /// unassigned; the same holds for the signed variant below.
        /// </summary>
        public byte[] FuncGetUserHash()
        {
            return this.KeyHelper.GetUserHash();
        }

        public byte[] FuncGetUserHashSigned()
        {
            return this.KeyHelper.GetUserHashSigned();
        }
    }
}
