/*
 * Describes one row of a login form, chosen by LoginItemType. The constructor fixes the row's
 * label once, while visibility is read live from flags on the AuthOptionBinding for every
 * multifactor row. The item subscribes to that binding's PropertyChanged and answers any change by
 * reporting IsVisible as changed, so a row can appear or vanish as authentication options shift.
 * Dispose removes the subscription and then disposes the AuthOptionBinding itself.
 */
using System;
using System.ComponentModel;
using PsrClientLayer.Base;
using AlleLio.Language;

namespace PsrClientLayer.BindingObjects
{
    public class LoginItemBinding : PsrBindableBase,IDisposable
    {
        /// <summary>
        /// AuthOptionBinding may be null only for UserName and Password rows. The token-code and
        /// PKI rows dereference it here already, and the other multifactor rows fail on the first
        /// IsVisible read.
        /// </summary>
        public LoginItemBinding(LoginItemType itemType, AuthOptionBinding authOptionBinding)
        {
            ItemType = itemType;
            AuthOptionBinding = authOptionBinding;
            // Computed once, so later changes to the auth option do not refresh the label, though
            // callers may overwrite LabelText.
            LabelText = GetLabelTextByItemType(itemType, authOptionBinding);
            if (AuthOptionBinding != null)
            {
                // Without this subscription a change to IsVisible would never be announced, since
                // it has no backing field.
                AuthOptionBinding.PropertyChanged += AuthOptionBinding_PropertyChanged;
            }
        }

        public LoginItemType ItemType { get;}
        public AuthOptionBinding AuthOptionBinding { get; }


        public string LabelText { get; set; }
        /// <summary>
        /// Recomputed on every read: for example, a MultifactorRequirePin row is visible exactly
        /// while AuthOptionBinding.DoesRequirePin is true.
        /// </summary>
        public bool IsVisible => GetVisibilityByItemType();

    
        private bool GetVisibilityByItemType()
        {
            switch (ItemType)
            {
                // Credential rows are shown whatever the auth option says.
                case LoginItemType.UserName:
                    return true;
                case LoginItemType.Password:
                    return true;
                case LoginItemType.MultifactorGoogleInit:
                    return AuthOptionBinding.DoShowGoogleInitialisation;
                case LoginItemType.MultifactorRsaUserName:
                    return AuthOptionBinding.DoShowRsaUserName;
                case LoginItemType.MultifactorSafeNetOtpUserName:
                    return AuthOptionBinding.DoShowSafeNetOtpUserName;
                case LoginItemType.MultifactorRequireTokenCode:
                    return AuthOptionBinding.DoesRequireTokenCode;
                case LoginItemType.MultifactorRequirePin:
                    return AuthOptionBinding.DoesRequirePin;
                case LoginItemType.MultifactorRequireNextTokenCode:
                    return AuthOptionBinding.DoesRequireNextTokenCode;
                case LoginItemType.MultifactorRequireNewPin:
                    return AuthOptionBinding.DoesRequireNewPin;
                case LoginItemType.MultifactorRequireTokenPassword:
                    return AuthOptionBinding.DoesRequireTokenPassword;
                case LoginItemType.MultifactorRequirePkiCertificate:
                    return AuthOptionBinding.DoesRequirePkiCertificate;
                case LoginItemType.MultifactorShowServerTimeDifference:
                    return AuthOptionBinding.DoShowServerTimeDifference;
                // Any enum value not listed throws, so a new LoginItemType needs a case here and
                // in GetLabelTextByItemType.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private string GetLabelTextByItemType( LoginItemType itemType, AuthOptionBinding authOptionBinding)
        {
            switch (itemType)
            {
                case LoginItemType.UserName:
                    return LoginViewResource.UserName;
                case LoginItemType.Password:
                    return LoginViewResource.UserPassword;
                case LoginItemType.MultifactorGoogleInit:
                    return LoginViewResource.ScanQrCode;
                case LoginItemType.MultifactorRsaUserName:
                    return MultiFactorAuthenticationConfigViewResource.RsaUserName;
                case LoginItemType.MultifactorSafeNetOtpUserName:
                    return MultiFactorAuthenticationConfigViewResource.SafeNetUserName;
                case LoginItemType.MultifactorRequireTokenCode:
                    // Token-code and PKI rows take their label from the option's own display name
                    // instead of a resource string.
                    return authOptionBinding.AuthOption.DisplayName;
                case LoginItemType.MultifactorRequirePin:
                    return LoginViewResource.AuthenticatorPin;
                case LoginItemType.MultifactorRequireNextTokenCode:
                    return LoginViewResource.AuthenticatorNextTokenCode;
                case LoginItemType.MultifactorRequireNewPin:
                    return LoginViewResource.AuthenticatorNewPin;
                case LoginItemType.MultifactorRequireTokenPassword:
                    return LoginViewResource.AuthenticatorTokenPassword;
                case LoginItemType.MultifactorRequirePkiCertificate:
                    return authOptionBinding.AuthOption.DisplayName;
                case LoginItemType.MultifactorShowServerTimeDifference:
                    return LoginViewResource.ServerTokenTimeDifference;
                default:
                    throw new ArgumentOutOfRangeException(nameof(itemType), itemType, null);
            }
        }

        private void AuthOptionBinding_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change, whatever name it carries, is forwarded as a change of
            // IsVisible, because visibility can depend on any of several flags.
            OnPropertyChanged(nameof(IsVisible));
        }

        public void Dispose()
        {
            // Unsubscribing comes before disposing so the disposed item is no longer called back.
            // Because this method disposes the AuthOptionBinding, items sharing one binding would
            // each dispose it.
            if (AuthOptionBinding != null)
            {
                AuthOptionBinding.PropertyChanged -= AuthOptionBinding_PropertyChanged;
                AuthOptionBinding.Dispose();
            }
        }
    }
}
