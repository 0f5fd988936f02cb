using System;

namespace PsrServiceClientLayer.Authentication.Automatic
{
	/// <summary>
	/// Data package required for automatic login (without Authentication web screens in between)
	/// </summary>
	public class AutoLogonData
	{
		/// <summary>
		/// Fields are all nullable; an instance may be partly filled.
		/// </summary>
		public string? UserName { get; set; }

		/// <summary>
		/// The user's hash and its signed form let sign-in proceed without the web sign-in screens.
		/// </summary>
		public byte[]? UserHash { get; set; }

		public byte[]? UserHashSigned { get; set; }

		public byte[]? ServerPublicKey { get; set; }

		public string? DatabaseName { get; set; }

		public string? HostIp { get; set; }

		public byte[]? UserPrivateKey { get; set; }

		/// <summary>
		/// UTC time the package was made, for judging its age.
		/// </summary>
		public DateTime CreateDateTimeUtc { get; set; }
	}
}
