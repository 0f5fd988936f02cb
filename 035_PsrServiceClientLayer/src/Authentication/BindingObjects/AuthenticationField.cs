using PsrAuthenticationObjectLib.Authentication.Enums;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	/// <summary>
	/// One input of a form, copied into the server field of the same key when sent.
	/// </summary>
	public class AuthenticationField
	{
		public string Key { get; set; }

		public string Value { get; set; }

		public AuthenticationFieldType FieldType { get; set; }
	}
}
