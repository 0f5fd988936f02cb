/*
 * Shows a read-only preview of one JalrotorApplication. ChangeData passes the record to the base
 * PreviewModel, then builds the settings view matching its type and raises a change for
 * ItemLabelWidth. Settings from an earlier record are not cleared, so only the property for the
 * current type reflects the shown record.
 */
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using QuaveVia;
using QuaveVia.PsrService;
using PsrSsoLib;
using PsrSsoLib.BrowserExtensions;
using System;

namespace PsrClientLayer.Models
{
    public class ApplicationPreviewModel : PreviewModel<JalrotorApplication>
    {
        #region Variables
        private ApplicationSsoSettingsBinding _ssoSettings;
        private ApplicationRdpSettingsBinding _rdpSettings;
        private ApplicationSshSettingsBinding _sshSettings;
        private FillScript _webSettings;
        private ApplicationSamlSettingsBinding _samlSettings;
        #endregion

        #region Constructors
        public ApplicationPreviewModel(bool isQuickView) : base(isQuickView)
        {
        }
        #endregion

        #region ChangeData()
        /// <summary>
        /// Returns right after the base call when the record or its serialized settings are
        /// missing, so neither the settings nor ItemLabelWidth are refreshed. An unknown type
        /// throws ArgumentOutOfRangeException after the base already holds the new record.
        /// </summary>
        public override void ChangeData(JalrotorApplication data)
        {
            base.ChangeData(data);

            if (data?.ApplicationSettings == null)
            {
                return;
            }

            switch (data.ApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationRdp:
                    RdpSettings = new ApplicationRdpSettingsBinding(data.GetSettings<MtoRdpSettings>());
                    break;
                case JalrotorApplicationType.MtoApplicationSsh:
                    SshSettings = new ApplicationSshSettingsBinding(data.GetSettings<MtoSshSettings>());
                    break;
                case JalrotorApplicationType.MtoApplicationSso:
                    SsoSettings = new ApplicationSsoSettingsBinding(data.GetSettings<SsoConfig>());
                    break;
                case JalrotorApplicationType.MtoApplicationWeb:
                    // Web settings are exposed as the raw FillScript, without a binding wrapper.
                    WebSettings = data.GetSettings<FillScript>();
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    SamlSettings = new ApplicationSamlSettingsBinding(data.GetSettings<MtoSamlSettings>());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("ApplicationType");
           }

            OnPropertyChanged(nameof(ItemLabelWidth));
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Indicates, if user has right to see Session-records
        /// </summary>
        /// <returns></returns>
        public bool HasSessionRecordingUserRight()
        {
            // Same per-user option lookup as the edit model; exceptions are not caught.
            return Session.OptionHandler.GetBoolOption("UserRightOptionCanShowApplicationRecord", false, false, false);
        }
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the sso settings.
        /// </summary>
        public ApplicationSsoSettingsBinding SsoSettings
        {
            get => _ssoSettings;
            private set => SetProperty(ref _ssoSettings, value);
        }

        /// <summary>
        /// Gets or sets the RDP settings.
        /// </summary>
        public ApplicationRdpSettingsBinding RdpSettings
        {
            get => _rdpSettings;
            private set => SetProperty(ref _rdpSettings, value);
        }

        /// <summary>
        /// Gets or sets the SSH settings.
        /// </summary>
        public ApplicationSshSettingsBinding SshSettings
        {
            get => _sshSettings;
            private set => SetProperty(ref _sshSettings, value);
        }

        /// <summary>
        /// Gets or sets the web settings.
        /// </summary>
        public FillScript WebSettings
        {
            get => _webSettings;
            set => SetProperty(ref _webSettings, value);
        }

        /// <summary>
        /// Gets or sets the SAML settings.
        /// </summary>
        public ApplicationSamlSettingsBinding SamlSettings
        {
            get => _samlSettings;
            set => SetProperty(ref _samlSettings, value);
        }

        /// <summary>
        /// Return the width if label depends on Application type
        /// </summary>
        public double ItemLabelWidth
        {
            get
            {
                // Switches on the nullable type, so no record gives NaN and each known type gives
                // 205.
                switch (Data?.ApplicationType)
                {
                    case JalrotorApplicationType.MtoApplicationRdp:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationSsh:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationSso:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationWeb:
                        return 205;
                    case JalrotorApplicationType.MtoApplicationSaml:
                        return 205;
                    default:
                        return double.NaN;
                }
            }
        }
        #endregion
    }
}
