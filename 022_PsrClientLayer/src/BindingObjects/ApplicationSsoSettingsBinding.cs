/*
 * Wraps an SsoConfig for data binding, exposing its window-search and launch settings as
 * properties that write straight through to that object and raise a change notification only when
 * the value differs. InitializeFromContainer fills placeholders in the launch arguments with
 * values from a container's items. Encrypted items are decrypted using the SessionId from the base
 * class and a password formatted from the application name. The substitution overwrites
 * ExecuteParameters on the shared config in place and raises no property change notification.
 */
using System;
using System.Linq;
using PsrClientLayer.Base;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrSsoLib;
using PsrClientLayer.Extensions;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Applcation sso settings class
    /// </summary>
    public class ApplicationSsoSettingsBinding : PsrBindableBase
    {

        /// <summary>
        /// The wrapped configuration; every property below reads and writes this object directly
        /// rather than keeping its own copy.
        /// </summary>
        public readonly SsoConfig SsoSettings;


        public ApplicationSsoSettingsBinding(SsoConfig ssoSettings)
        {
            SsoSettings = ssoSettings;
        }



        public void InitializeFromContainer(JalrotorContainer container, string applicationName)
        {
            // Nothing is replaced when the container or its Items is null, or when the arguments
            // are null, empty or whitespace.
            if (container?.Items == null || string.IsNullOrWhiteSpace(SsoSettings.ExecuteParameters)) return;

            foreach (JalrotorContainerItem item in container.Items)
            {
                // Placeholder built from the item type with "ContainerItem" removed and wrapped in
                // braces, e.g. a value printed as "UserNameContainerItem" gives "{UserName}".
                string itemType = "{" + item.ContainerItemType.ToString().Replace("ContainerItem", "") + "}";
                // Replace swaps every occurrence, so once the first item of a given type has
                // filled the placeholder, later items of the same type find nothing left to
                // replace.
                if (SsoSettings.ExecuteParameters.Contains(itemType))
                {
                    // Encrypted items are substituted with their decrypted text, which stays in
                    // ExecuteParameters as plain text; other items are substituted with their
                    // string value.
                    if (item.IsEncrypted())
                        SsoSettings.ExecuteParameters = SsoSettings.ExecuteParameters.Replace(itemType, item.Decrypt(SessionId, string.Format(HandlerResource.ApplicationDecryptPassword, applicationName)));
                    else
                        SsoSettings.ExecuteParameters = SsoSettings.ExecuteParameters.Replace(itemType, item.GetValueAsString());
                }

                // Second placeholder form, matched by item name; it is checked after the type
                // placeholder, so one item can fill both kinds.
                string itemName = "{field:" + item.Name + "}";
                if (SsoSettings.ExecuteParameters.Contains(itemName))
                {
                    if (item.IsEncrypted())
                        SsoSettings.ExecuteParameters = SsoSettings.ExecuteParameters.Replace(itemName, item.Decrypt(SessionId, string.Format(HandlerResource.ApplicationDecryptPassword, applicationName)));
                    else
                        SsoSettings.ExecuteParameters = SsoSettings.ExecuteParameters.Replace(itemName, item.GetValueAsString());
                }
            }
        }

        /// <summary>
        /// Use a regular expression to search for windows by title
        /// </summary>
        public bool UseRegexForWindowTitle
        {
            get => SsoSettings.UseRegexForWindowTitle;
            set
            {
                // The equality guard keeps bindings from receiving notifications for unchanged
                // values; the other properties follow the same pattern.
                if (SsoSettings.UseRegexForWindowTitle == value) return;
                SsoSettings.UseRegexForWindowTitle = value;
                OnPropertyChanged(nameof(UseRegexForWindowTitle));
            }
        }

        /// <summary>
        /// Search for windows by title
        /// </summary>
        public string Title
        {
            get => SsoSettings.Title;
            set
            {
                if (SsoSettings.Title == value) return;
                SsoSettings.Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Search for windows from this process
        /// </summary>
        public string Application
        {
            get => SsoSettings.Application;
            set
            {
                if (SsoSettings.Application == value) return;
                SsoSettings.Application = value;
                OnPropertyChanged(nameof(Application));
            }
        }

        /// <summary>
        /// Full path to the process to execute handler with arguments (URL)
        /// </summary>
        public string ExecuteApplication
        {
            get => SsoSettings.ExecuteApplication;
            set
            {
                if (SsoSettings.ExecuteApplication == value) return;
                SsoSettings.ExecuteApplication = value;
                OnPropertyChanged(nameof(ExecuteApplication));
            }
        }

        /// <summary>
        /// arguments (eg. the URL) to execute the handler
        /// </summary>
        public string ExecuteParameters
        {
            // After InitializeFromContainer this returns the substituted text rather than the
            // placeholders.
            get => SsoSettings.ExecuteParameters;
            set
            {
                if (SsoSettings.ExecuteParameters == value) return;
                SsoSettings.ExecuteParameters = value;
                OnPropertyChanged(nameof(ExecuteParameters));
            }
        }
    }
}
