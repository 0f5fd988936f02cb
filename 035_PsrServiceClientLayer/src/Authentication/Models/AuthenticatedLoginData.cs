/*
 * Settable holder for the result of a successful login, grouping the user's identity, connection,
 * key helper, session and encrypted password.
 */
using PsrClientLib;
using PsrKeyLib;
using PsrServiceClientLayer.Service;
using System;

namespace PsrServiceClientLayer.Authentication.Models
{
	public class AuthenticatedLoginData
	{
		public Guid UserId { get; set; }

		public string UserName { get; set; }

		public Connection Connection { get; set; }

		public PsrKeyHelper KeyHelper { get; set; }

		public string SessionId { get; set; }

		public byte[] EncryptedPassword { get; set; }
	}
}
