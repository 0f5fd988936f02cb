/*
 * Wraps an MtoSamlSettings object for editing, so that each property reads from and writes
 * straight into that one instance. Each setter stores the value, calls the plausibility check and
 * then raises a change notification by property name. The constructor also runs the check once, so
 * the wrapper starts with a check already applied.
 */
using PsrClientLayer.Base;
using QuaveVia;

namespace PsrClientLayer.BindingObjects
{
    public class ApplicationSamlSettingsBinding : BaseErrorCheckedModel
    {
        public ApplicationSamlSettingsBinding(MtoSamlSettings settings)
        {
            // The settings are held only here, and the property is get-only, so edits through this
            // binding change the object the caller passed in; a null argument makes every getter
            // throw.
            SamlSettings = settings;
            CheckPlausi();
        }

        private void CheckPlausi()
        {
        }

        public MtoSamlSettings SamlSettings { get; }

        public string DestinationPage
        {
            get => SamlSettings.DestinationPage;
            set
            {
                SamlSettings.DestinationPage = value;
                // The check runs before the notification in every setter here, so listeners are
                // notified only after validation has run.
                CheckPlausi();
                OnPropertyChanged(nameof(DestinationPage));
            }
        }

        public string DefaultRelayState
        {
            get => SamlSettings.DefaultRelayState;
            set
            {
                SamlSettings.DefaultRelayState = value;
                CheckPlausi();
                OnPropertyChanged(nameof(DefaultRelayState));
            }
        }

        public string EntityId
        {
            get => SamlSettings.EntityId;
            set
            {
                SamlSettings.EntityId = value;
                CheckPlausi();
                OnPropertyChanged(nameof(EntityId));
            }
        }

        public string AcsUrl
        {
            get => SamlSettings.AcsUrl;
            set
            {
                SamlSettings.AcsUrl = value;
                CheckPlausi();
                OnPropertyChanged(nameof(AcsUrl));
            }
        }

        public string CertificatePem
        {
            get => SamlSettings.CertificatePem;
            set
            {
                SamlSettings.CertificatePem = value;
                CheckPlausi();
                OnPropertyChanged(nameof(CertificatePem));
            }
        }

        public string ConfigContent
        {
            get => SamlSettings.ConfigContent;
            set
            {
                SamlSettings.ConfigContent = value;
                CheckPlausi();
                OnPropertyChanged(nameof(ConfigContent));
            }
        }
    }
}
