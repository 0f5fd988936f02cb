/*
 * Builds a CredentialData snapshot of an open connection for a requesting client instance.
 * GetCredentialData picks a connection from HandlerManager and waits for its user keys through the
 * injected per-session key helper. It then forks the session and copies the user, key, host and
 * auth-option data into the result. It returns null when there are no connections or none match.
 */
using Newtonsoft.Json.Linq;
using PsrClientLayer.Handler;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrKeyLib;
using PsrServiceClientLayer.Service;
using System;
using System.Linq;

namespace PsrClientLayer
{
	public class CredentialExchangeAdapter : ICredentialConnectionCallback
	{
		public CredentialExchangeAdapter(Func<string, PsrKeyHelper> sessionKeyHelper)
		{
			_sessionKeyHelper = sessionKeyHelper;
		}

		private readonly Func<string, PsrKeyHelper> _sessionKeyHelper;

		public CredentialData GetCredentialData(
			Guid clientInstanceId,
			string clientType,
			string clientVersion,
			UserLogin requestedUserLogin)
		{
			var all = HandlerManager.GetAllConnections();
			if (all == null || !all.Any())
			{
				return null;
			}

			Connection connection = null;
			if (requestedUserLogin == null)
			{
				// With no requested login, the first connection in enumeration order is used.
				connection = all.FirstOrDefault();
			}
			else
			{
				// Both user name and database name must match, so the same user on another
				// database gives null.
				connection = all.FirstOrDefault(x => x.UserName == requestedUserLogin.UserName && x.DatabaseName == requestedUserLogin.DatabaseName);
			}

			if (connection == null)
			{
				return null;
			}

			// Waits before CurrentUserKey is read below; if the helper returns null, nothing
			// waits.
			_sessionKeyHelper(connection.SessionId)?.WaitForCurrentUserKeys();

			var forkedSessionKey = connection.ForkSession();

			var userKey = connection.CurrentUserKey;
			var serializableUserKeys = new SerializeableUserKeys(userKey);

			var userHash = connection.GetUserHash?.Invoke();
			var userHashSigned = connection.GetUserHashSigned?.Invoke();
			var serverPublicKey = connection.GetServerPublicKey?.Invoke();

			var userPrivateKey = userKey.GetRsa().PrivateKey;

			var currentUserName = connection.UserName;
			var databaseName = connection.DatabaseName;
			var hostIp = connection.HostIp;

			var currentAuthOptionList = connection.CurrentAuthOptions;

			var sessionId = JObject.Parse(forkedSessionKey);
			// Takes the forked JSON's "SessionId" property, or the whole forked string when it is
			// absent. Parse throws if the string is not a JSON object.
			var sessionIdString = sessionId["SessionId"]?.ToString() ?? forkedSessionKey;

			var credentialData = new CredentialData
			{
				SessionKey = forkedSessionKey,
				SessionId = sessionIdString,
				ClientType = clientType,
				ClientInstanceId = clientInstanceId,
				UserName = currentUserName,
				UserHash = userHash,
				UserHashSigned = userHashSigned,
				UserPrivateKey = userPrivateKey,
				DatabaseName = databaseName,
				HostIp = hostIp,
				ServerPublicKey = serverPublicKey,
				AuthOptionList = currentAuthOptionList,
				UserKey = serializableUserKeys
			};

			return credentialData;
		}
	}
}
