namespace BridaTix.Templates
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using PsrServiceClientLayer.Authentication.BindingObjects;
    using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;

    /// <summary>
    /// class to select the template of factor logo
    /// </summary>
    public class AuthenticatorLogoTemplateSelector : DataTemplateSelector
    {
        #region Data templates

        /// <summary>
        /// gets or sets data template app authenticator
        /// </summary>
        public DataTemplate AppAuthConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template fido2 authenticator
        /// </summary>
        public DataTemplate Fido2ConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template google authenticator
        /// </summary>
        public DataTemplate GoogleAuthConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template password authenticator
        /// </summary>
        public DataTemplate PasswordHashAuthConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template pki
        /// </summary>
        public DataTemplate PkiConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template rsa securid
        /// </summary>
        public DataTemplate RsaSecurIdTokenConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template safenet authenticator
        /// </summary>
        public DataTemplate SafeNetOneTimePasswordConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template Yubioc authenticator
        /// </summary>
        public DataTemplate YubicoOneTimePasswordConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template PIN
        /// </summary>
        public DataTemplate SmartCardConfigurationRequirementTemplate { get; set; }

        /// <summary>
        /// gets or sets data template delete factor
        /// </summary>
        public DataTemplate DeleteFactorConfigurationRequirementTemplate { get; set; }

        #endregion Data templates

        /// <summary>
        /// selects the data template
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Factor items are matched on their AuthType string against the requirement type
            // names. nameof keeps each case in step with a renamed class.
            if (item is DynamicFillableAuthentication dynamicFillableAuthentication)
            {
                switch (dynamicFillableAuthentication.AuthType)
                {
                    case nameof(AppAuthConfigurationRequirement):
                        return AppAuthConfigurationRequirementTemplate;
                    case nameof(Fido2ConfigurationRequirement):
                        return Fido2ConfigurationRequirementTemplate;
                    case nameof(GoogleAuthConfigurationRequirement):
                        return GoogleAuthConfigurationRequirementTemplate;
                    case nameof(PasswordHashAuthConfigurationRequirement):
                        return PasswordHashAuthConfigurationRequirementTemplate;
                    case nameof(RsaSecurIdTokenConfigurationRequirement):
                        return RsaSecurIdTokenConfigurationRequirementTemplate;
                    case nameof(SafeNetOneTimePasswordConfigurationRequirement):
                        return SafeNetOneTimePasswordConfigurationRequirementTemplate;
                    case nameof(YubicoOneTimePasswordConfigurationRequirement):
                        return YubicoOneTimePasswordConfigurationRequirementTemplate;
                    case nameof(SmartCardConfigurationRequirement):
                        return SmartCardConfigurationRequirementTemplate;
                    // Written as a plain string literal rather than nameof, so renaming a type
                    // would not update this case.
                    case "DeleteFactorConfigurationRequirement":
                        return DeleteFactorConfigurationRequirementTemplate;
                }
            }

            // PKI items are matched on their runtime type rather than on an AuthType string, and
            // this is checked only after the string switch finds no match.
            if (item is FillablePkiConfiguration)
                return PkiConfigurationRequirementTemplate;

            // An unknown AuthType or item type throws instead of falling back to a default
            // template. A null item also ends here.
            throw new ArgumentOutOfRangeException(nameof(item));
        }
    }
}
