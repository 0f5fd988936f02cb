/*
 * Certificate validation that forwards each certificate to the callback given at construction.
 * With a null callback Validate does nothing, so any rejection depends on the callback throwing.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.IdentityModel.Selectors;

namespace PsrClientLib
{
    public class ClientConnectionCertificateValidator : X509CertificateValidator
    {
        private readonly Action<X509Certificate2> _certificate;

        public ClientConnectionCertificateValidator(Action<X509Certificate2> certificate)
        {
            _certificate = certificate;
        }

        public override void Validate(X509Certificate2 certificate)
        {
            _certificate?.Invoke(certificate);
        }
    }
}
