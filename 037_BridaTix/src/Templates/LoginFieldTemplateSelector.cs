/*
 * Chooses the template for an AuthenticationField from its FieldType. User name and domain fields
 * share one template. Any other field type, or an item that is not an AuthenticationField, gets a
 * new empty DataTemplate rather than null.
 */
using PsrAuthenticationObjectLib.Authentication.Enums;
using PsrServiceClientLayer.Authentication.BindingObjects;
using System.Windows;
using System.Windows.Controls;

namespace BridaTix.Templates
{
    public class LoginFieldTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PasswordTemplate { get; set; }
        public DataTemplate SmartcardTemplate { get; set; }
        public DataTemplate TokenTemplate { get; set; }
        public DataTemplate PinTemplate { get; set; }
        public DataTemplate QrCodeTemplate { get; set; }
        public DataTemplate UserNameTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is AuthenticationField authenticationField)
            {
                switch (authenticationField.FieldType)
                {
                    case AuthenticationFieldType.Password:
                        return PasswordTemplate;
                    case AuthenticationFieldType.Token:
                        return TokenTemplate;
                    case AuthenticationFieldType.Pin:
                        return PinTemplate;
                    case AuthenticationFieldType.QrCodeId:
                        return QrCodeTemplate;
                    case AuthenticationFieldType.UserName:
                    case AuthenticationFieldType.Domain:
                        return UserNameTemplate;
                }
            }
            // Unlike null, an empty DataTemplate keeps WPF from falling back to its default
            // display, such as the item's ToString text.
            return new DataTemplate();
        }
    }
}
