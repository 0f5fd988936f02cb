using PsrAuthenticationObjectLib.Authentication;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrServiceClientLayer.Authentication.Automatic;
using PsrServiceClientLayer.Authentication.BindingObjects;
using PsrServiceClientLayer.Authentication.Models;
using PsrServiceHelperLib;
using System;
using System.ComponentModel;

namespace PsrServiceClientLayer.Authentication.Interfaces
{
	/// <summary>
	/// Mode the Authentication Process Needs to be in.
	/// </summary>
	public enum AuthenticationFlowMode
	{
		/// <summary>
		/// Normal sign-in to the service.
		/// </summary>
		Login,
		/// <summary>
		/// Runs the flow to reset the user's second factor instead of plain sign-in. Callers pick
		/// this mode to decide which requirements GetNextRequirement hands out along the way.
		/// </summary>
		ResetSecondFactor
	}

	/// <summary>
	/// Represents the mandatory steps to succesfully authenticate.
	/// </summary>
	public interface IAuthenticationFlow : INotifyPropertyChanged
	{
		/// <summary>
		/// The service endpoint has to be set, before any authentication steps can be performed.
		/// </summary>
		/// <param name="hostIp">The IP or DNS-Name of the psrService host.</param>
		/// <param name="database">Must be an empty string or the connection will get refused.</param>
		/// <param name="clientSideCertificateValidation">Specifies what client side certificate to send to the host.</param>
		/// <param name="connectionNotSecure">Callback to decide if an unvalidated server certificate is allowed.</param>
		void SetConnection(
			string hostIp,
			string database,
			string username,
			string clientType,
			ClientSideCertificateValidation clientSideCertificateValidation,
			Func<byte[], bool> connectionNotSecure,
			string? sessionId = null,
			AuthenticatorOperationMode operationMode = AuthenticatorOperationMode.Normal,
			bool resolveHost = true);

		/// <summary>
		/// Provides a copy of the current username.
		/// If not logged, user contains the typed username
		/// If logged in, user contains the logged username
		/// </summary>
		string? UserInfo { get; }

		/// <summary>
		/// Determines if the current state disposed authenticated data.
		/// </summary>
		bool IsAuthenticated { get; }

		/// <summary>
		/// Gets the current authenticated data.
		/// </summary>
		AuthenticatedLoginData AuthenticatedLoginData { get; }

		/// <summary>
		/// Returns a requirement that needs to be fulfilled by the authentication system.
		/// </summary>
		AuthenticationRequirements GetNextRequirement();

		/// <summary>
		/// Authenticats the client with the given data. All required fields have to be set.
		/// </summary>
		void Authenticate(FillableAuthentication filledAuthentication);

		/// <summary>
		/// Drops progress made so far and begins the sign-in steps again from the first
		/// requirement. Use it after a failed step or a change of input, such as another user name,
		/// so that the next call to GetNextRequirement starts fresh. SetConnection is needed first,
		/// since no authentication step can run without the service endpoint. Any data left from an
		/// earlier, incomplete attempt should not be relied on after this call.
		/// </summary>
		void RestartAuthentication();

		/// <summary>
		/// Return Authentication for AutoLogin if configured
		/// The configuration of AutoLogin is loaded from file created with AutoLogInConfigHelper
		/// </summary>
		AutoLogonData GetAutoLogin();

		/// <summary>
		/// Return Authentication for AutoLogin if configured and matches our current PsrHost and Username
		/// The configuration of AutoLogin is loaded from file created with AutoLogInConfigHelper
		/// </summary>
		AutoLogonData? GetMatchingAutoLogin();
	}
}
