using System.Collections.Generic;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	/// <summary>
	/// The next step of a sign-in: the forms the user may choose from.
	/// </summary>
	public class AuthenticationRequirements
	{
		public bool IsConfiguration { get; set; }

		public string UserName { get; set; }

		public byte[] UserImage { get; set; }

		public List<FillableAuthentication> PossibleRequirements { get; set; }

		public string WarningMessage { get; set; }
	}
}
