using PsrServiceClientLayer.Authentication.Automatic;
using System;

namespace PsrServiceClientLayer.Authentication
{
	/// <summary>
	/// Configuration of AuthenticationFlow to setup AutoLogin capbilities.
	/// As we are not able to setup this during static initialization of PsrServiceClientLayer,
	/// this can be provided before AuthenticationFlow is used, that way we can control url and security methode, transporthash say yes/no
	/// </summary>
	public class AuthenticationFlowConfig
	{
		/// <summary>
		/// Auto sign-in data to use; it must be set before the flow is used, because it cannot be
		/// set up during static initialization.
		/// </summary>
		public AutoLogonData AutoLogin;

		/// <summary>
		/// Called with the auto sign-in data when that data turns out to be invalid.
		/// </summary>
		public Action<AutoLogonData> OnInvalidAutologin;
	}
}
