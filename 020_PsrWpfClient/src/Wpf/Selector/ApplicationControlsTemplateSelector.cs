using System.Windows;
using System.Windows.Controls;
using QuaveVia.PsrService;

namespace PsrWpfClient.Wpf.Selector
{
    /// <summary>
    ///     Helper to load Dynamically a Datatemplate in appropriate of the selected App Type
    /// </summary>
    public class ApplicationControlsTemplateSelector : DataTemplateSelector
    {
        #region Methods

        /// <summary>
        ///     Select template
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a JalrotorApplicationType, including null, becomes the enum's
            // default value and is matched as that value. It can therefore hit one of the cases
            // below instead of default.
            switch ((item as JalrotorApplicationType?).GetValueOrDefault())
            {
                case JalrotorApplicationType.MtoApplicationSso:
                    return SettingsSsoApplicationTemplate;

                case JalrotorApplicationType.MtoApplicationRdp:
                    return SettingsRdpApplicationTemplate;

                case JalrotorApplicationType.MtoApplicationSsh:
                    return SettingsSshApplicationTemplate;

                case JalrotorApplicationType.MtoApplicationWeb:
                    return SettingsWebApplicationTemplate;

                case JalrotorApplicationType.MtoApplicationSaml:
                    return SettingsSamlApplicationTemplate;

                default:
                    // Unknown types get an empty template, so the area shows nothing rather than
                    // the item's text. A new instance is created on every call.
                    return new DataTemplate();
            }
        }
        #endregion

        #region Properties

        public DataTemplate SettingsSsoApplicationTemplate { get; set; }
        public DataTemplate SettingsRdpApplicationTemplate { get; set; }
        public DataTemplate SettingsSshApplicationTemplate { get; set; }
        public DataTemplate SettingsWebApplicationTemplate { get; set; }
        public DataTemplate SettingsSamlApplicationTemplate { get; set; }

        #endregion
    }
}
