using System;
using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;


namespace PsrWpfClient.Wpf.Selector
{
    /// <summary>
    /// Provides a way to choose a <see cref="DataTemplate"/> in code.
    /// It allows different <see cref="DataTemplate"/>s for the Login Object items depending on their type.
    /// </summary>
    public class LoginTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// Gets or sets template for the simple UserName item.
        /// </summary>
        public DataTemplate UserNameTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the simple Password item.
        /// </summary>
        public DataTemplate PasswordTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item with GoogleAuthenticator initialize info and token.
        /// </summary>
        public DataTemplate MultifactorGoogleInitTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item with OTP username.
        /// </summary>
        public DataTemplate MultifactorRsaUserNameTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item with SafeNet OTP username.
        /// </summary>
        public DataTemplate MultifactorSafeNetOtpUserNameTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where TokenCode required.
        /// </summary>
        public DataTemplate MultifactorRequireTokenCodeTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where Pin required.
        /// </summary>
        public DataTemplate MultifactorRequirePinTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where required NextTokenCode.
        /// </summary>
        public DataTemplate MultifactorRequireNextTokenCodeTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where required New Pin.
        /// </summary>
        public DataTemplate MultifactorRequireNewPinTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where NextTokenPassword requesting. 
        /// </summary>
        public DataTemplate MultifactorRequireTokenPasswordTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where certificate requesting. 
        /// </summary>
        public DataTemplate MultifactorRequirePkiCertificateTemplate { get; set; }

        /// <summary>
        /// Gets or sets template for the item where Show Server Time Difference. 
        /// </summary>
        public DataTemplate MultifactorShowServerTimeDifferenceTemplate { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Select template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not a LoginItemBinding, including null, get no template, and WPF
            // falls back to default display.
            var loginItem = item as LoginItemBinding;

            if (loginItem == null)
            {
                return null;
            }

            // Each login step type maps to exactly one template property. If that property is left
            // unset in XAML, this returns null for that type.
            switch (loginItem.ItemType)
            {
                case LoginItemType.UserName:
                    return UserNameTemplate;

                case LoginItemType.Password:
                    return PasswordTemplate;

                case LoginItemType.MultifactorGoogleInit:
                    return MultifactorGoogleInitTemplate;

                case LoginItemType.MultifactorRsaUserName:
                    return MultifactorRsaUserNameTemplate;

                case LoginItemType.MultifactorSafeNetOtpUserName:
                    return MultifactorSafeNetOtpUserNameTemplate;

                case LoginItemType.MultifactorRequireTokenCode:
                    return MultifactorRequireTokenCodeTemplate;

                case LoginItemType.MultifactorRequirePin:
                    return MultifactorRequirePinTemplate;

                case LoginItemType.MultifactorRequireNextTokenCode:
                    return MultifactorRequireNextTokenCodeTemplate;

                case LoginItemType.MultifactorRequireNewPin:
                    return MultifactorRequireNewPinTemplate;

                case LoginItemType.MultifactorRequireTokenPassword:
                    return MultifactorRequireTokenPasswordTemplate;

                case LoginItemType.MultifactorRequirePkiCertificate:
                    return MultifactorRequirePkiCertificateTemplate;

                case LoginItemType.MultifactorShowServerTimeDifference:
                    return MultifactorShowServerTimeDifferenceTemplate;

                default:
                    // Unlike the other selectors, an unmapped type throws here. A new
                    // LoginItemType value therefore needs its own case and template property, or
                    // rendering that item fails.
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
