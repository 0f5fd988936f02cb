/*
 * Holds all client settings as one serializable data contract: window position and size, theme,
 * language, window state, debug flag, accepted notices, the last web server client settings and
 * the default service binding settings. The known-types attribute names the two nested setting
 * classes.
 */
using MtoSerializationLib;
using MtoSerializationLib.Attributes;
using PsrServiceHelperLib;

#nullable enable

namespace BridaTix.BindingObjects
{
    /// <summary>
    /// Collects all client configuration settings.
    /// </summary>
    [DataContract(IsSerializable = true)]
    [JalrotorSerializationKnownTypes(typeof(LastWebClientSettings), typeof(ServiceClientHelper.DefaultBindingSettingsConfig))]
    public class AdminClientSettings
    {
        // Window
        public double MainWindowX { get; set; }
        public double MainWindowY { get; set; }
        /// <summary>
        /// Height and width default to 816 and 1166 until a stored value replaces them.
        /// </summary>
        public double MainWindowHeight { get; set; } = 816;
        public double MainWindowWidth { get; set; } = 1166;
        public string ThemeName { get; set; } = "Office2016Colorful";

        /// <summary>
        /// This is null by default and stays null until a language id is set.
        /// </summary>
        public int? LanguageId { get; set; }

        public int WindowState { get; set; }
        public bool Debug { get; set; }

        // Provisioned settings
        public bool IsDatabaseNotificationAccepted { get; set; }
        public bool IsCertificatesNotificationAccepted { get; set; }

        // Web Server Client Settings
        public LastWebClientSettings LastWebClientSettings { get; set; } = new LastWebClientSettings();

        // Default bindings settings for the service proxy calls (stored on client)
        public ServiceClientHelper.DefaultBindingSettingsConfig DefaultBindingSettingsConfig { get; set; } = new ServiceClientHelper.DefaultBindingSettingsConfig();
    }
}
