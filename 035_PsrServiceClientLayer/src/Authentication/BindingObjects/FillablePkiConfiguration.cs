/*
 * Binds the certificate chosen for PKI setup and notifies on each assignment; the filter flag
 * raises no notification.
 */
using System.Security.Cryptography.X509Certificates;

namespace PsrServiceClientLayer.Authentication.BindingObjects
{
	public class FillablePkiConfiguration : FillableAuthentication
	{
		public bool OnlyShowPkiValidCertificates { get; set; }

		private X509Certificate2? _certificate;

		public X509Certificate2? Certificate
		{
			get { return _certificate; }
			set
			{
				_certificate = value;
				OnPropertyChanged("Certificate");
			}
		}
	}
}
