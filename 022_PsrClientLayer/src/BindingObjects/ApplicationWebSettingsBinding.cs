/*
 * Wraps a FillScript for editing, so that its properties write straight into the wrapped object
 * and raise change notifications. Only Url is validated. The constructor and the Url setter both
 * call a check that clears all recorded errors and then records one for Url when it is null or
 * whitespace. Title, Templates and IsUrlRegex change without any check.
 */
using PsrClientLayer.Base;
using PsrSsoLib.BrowserExtensions;

namespace PsrClientLayer.BindingObjects
{
    public class ApplicationWebSettingsBinding : BaseErrorCheckedModel
    {
        public ApplicationWebSettingsBinding(FillScript fillScript)
        {
            WebSettings = fillScript;
            CheckPlausi();
        }

        public FillScript WebSettings { get; }

        public string Url
        {
            get => WebSettings.Url;
            set
            {
                WebSettings.Url = value;
                // Validation runs before the notification, so the error state is already updated
                // when listeners react to the new Url.
                CheckPlausi();
                OnPropertyChanged(nameof(Url));
            }
        }

        public string Title
        {
            get => WebSettings.Title;
            set
            {
                WebSettings.Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public object Templates
        {
            get => WebSettings.Templates;
            set
            {
                WebSettings.Templates = value;
                OnPropertyChanged(nameof(Templates));
            }
        }

        public bool IsUrlRegex
        {
            get => WebSettings.IsUrlRegex;
            set
            {
                WebSettings.IsUrlRegex = value;
                OnPropertyChanged(nameof(IsUrlRegex));
            }
        }

        private void CheckPlausi()
        {
            // Clearing errors for every property first stops repeated checks from piling up
            // entries, so only the errors added by this run remain.
            ClearErrorsForAllProperties();
            AddError(GetErrorForNullOrWhitespace(Url), nameof(Url));
        }
    }
}
