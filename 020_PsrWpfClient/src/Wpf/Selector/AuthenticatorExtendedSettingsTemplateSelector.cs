/*
 * Maps an authenticator type value to the template for its extended settings, returning an empty
 * template for types without one.
 */
using System.Windows;
using System.Windows.Controls;
using MiriTra;


namespace PsrWpfClient.Wpf.Selector
{
    public class AuthenticatorExtendedSettingsTemplateSelector : DataTemplateSelector
    {
        #region Methods
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The item must be a boxed AuthTypes value; anything else, including null, converts to
            // a null nullable and matches no case.
            switch (item as AuthTypes?)
            {
                case AuthTypes.RSA:
                    return ExtendedSettingsRsaTemplate;
                case AuthTypes.Google:
                    return ExtendedSettingsGoogleTemplate;
                case AuthTypes.SafeNetOTP:
                    return ExtendedSettingsSafeNetOtpTemplate;
                case AuthTypes.PKI:
                    return ExtendedSettingsPkiTemplate;
                // Unlisted types and non-enum items receive a new, empty DataTemplate on every
                // call instead of null.
                default:
                    return new DataTemplate();
            }
        }
        #endregion

        #region Properties
        public DataTemplate ExtendedSettingsGoogleTemplate { get; set; }
        public DataTemplate ExtendedSettingsRsaTemplate { get; set; }
        public DataTemplate ExtendedSettingsSafeNetOtpTemplate { get; set; }
        public DataTemplate ExtendedSettingsPkiTemplate { get; set; }

        #endregion
    }
}
