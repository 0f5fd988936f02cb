using System;
using MiriTra;
using PsrClientLayer.Base;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// One offered sign-in factor on the login screen: which fields it asks for and the value typed.
    /// </summary>
    public class AuthOptionBinding : PsrBindableBase, IDisposable
    {
        private AuthOption _authOption;
        private string _value;
        private string _userIdentity;
        private bool _doShowGoogleInitialisation, _doShowRsaUserName, _doShowSafeNetOtpUserName, _doesRequireTokenCode, _doesRequirePin,
            _doesRequireNextTokenCode, _doesRequireNewPin, _doesRequireTokenPassword, _doesRequirePkiCertificate, _doShowServerTimeDifference;

        public AuthOptionBinding(AuthOption authOption, Guid userId, string defaultUserIdentity)
        {
            UserId = userId;
            _userIdentity = defaultUserIdentity;
            SetAuthOption(authOption);
        }

        public Guid UserId { get; }

        public AuthOption AuthOption
        {
            get => _authOption;
            private set => SetProperty(ref _authOption, value);
        }

        public string Value { get => _value; set => SetProperty(ref _value, value); }

        /// <summary>User name at the token provider (RSA, SafeNet); defaults to the login name.</summary>
        public string UserIdentity { get => _userIdentity; set => SetProperty(ref _userIdentity, value); }

        public bool DoShowGoogleInitialisation { get => _doShowGoogleInitialisation; set => SetProperty(ref _doShowGoogleInitialisation, value); }
        public bool DoShowRsaUserName { get => _doShowRsaUserName; set => SetProperty(ref _doShowRsaUserName, value); }
        public bool DoShowSafeNetOtpUserName { get => _doShowSafeNetOtpUserName; set => SetProperty(ref _doShowSafeNetOtpUserName, value); }
        public bool DoesRequireTokenCode { get => _doesRequireTokenCode; set => SetProperty(ref _doesRequireTokenCode, value); }
        public bool DoesRequirePin { get => _doesRequirePin; set => SetProperty(ref _doesRequirePin, value); }
        public bool DoesRequireNextTokenCode { get => _doesRequireNextTokenCode; set => SetProperty(ref _doesRequireNextTokenCode, value); }
        public bool DoesRequireNewPin { get => _doesRequireNewPin; set => SetProperty(ref _doesRequireNewPin, value); }
        public bool DoesRequireTokenPassword { get => _doesRequireTokenPassword; set => SetProperty(ref _doesRequireTokenPassword, value); }
        public bool DoesRequirePkiCertificate { get => _doesRequirePkiCertificate; set => SetProperty(ref _doesRequirePkiCertificate, value); }
        public bool DoShowServerTimeDifference { get => _doShowServerTimeDifference; set => SetProperty(ref _doShowServerTimeDifference, value); }

        public void SetAuthOption(AuthOption authOption)
        {
            AuthOption = authOption;
            EvaluateRequiredFields(authOption);
        }

        /// <summary>
        /// Sets the fields the factor type asks for; true when the factor needs any input.
        /// </summary>
        public bool EvaluateRequiredFields(AuthOption authOption)
        {
            var type = authOption?.AuthType ?? AuthTypes.None;
            DoShowRsaUserName = type == AuthTypes.RsaSecurIdToken;
            DoShowSafeNetOtpUserName = type == AuthTypes.SafeNetOtp;
            DoesRequirePkiCertificate = type == AuthTypes.Pki || type == AuthTypes.Smartcard;
            DoesRequireTokenCode = type == AuthTypes.GoogleAuthenticator || type == AuthTypes.RsaSecurIdToken || type == AuthTypes.SafeNetOtp
                                   || type == AuthTypes.Yubico || type == AuthTypes.Radius || type == AuthTypes.App;
            return DoShowGoogleInitialisation || DoShowRsaUserName || DoShowSafeNetOtpUserName || DoesRequireTokenCode || DoesRequirePin
                   || DoesRequireNextTokenCode || DoesRequireNewPin || DoesRequireTokenPassword || DoesRequirePkiCertificate;
        }

        public void Dispose()
        {
        }
    }
}
