/*
 * Backs a settings screen for choosing the application theme, the language and whether closing
 * minimizes the window. The constructor fills the theme and language lists and reads the thread
 * culture and the stored minimize flag. Each property setter then writes its choice into
 * App.Client.CurrentSettings and saves it. Theme and language changes need a restart, so their
 * setters end with a Yes/No dialog that can shut down and relaunch the executable.
 */
using DevExpress.Xpf.Core;
using TelneNia.BindingObjects;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;

namespace PsrOfflineWpfClient.ViewModel.Backstage
{
    /// <summary>
    /// The view model associated with the
    /// <see cref="GeneralSettingsBackstageView"/>.
    /// </summary>
    public class GeneralSettingsBackstageViewModel : PsrViewModelBase
    {
        private ObservableCollection<string> _themes;
        private LanguageBinding _currentLanguage;
        private bool _minimizeOnClose;
        
        /// <summary>
        /// Default constructor of class
        /// <see cref="GeneralSettingsBackstageViewModel"/>.
        /// </summary>
        public GeneralSettingsBackstageViewModel()
        {
            // Only names on this list that also appear in DevExpress Theme.Themes are offered to
            // the user.
            List<string> themes = new List<string>()
            {
                "MetropolisDark",
                "MetropolisLight",
                "Office2013DarkGray",
                "Office2013LightGray",
                "Office2013",
            };

            // Keeps the listed themes and sorts them by name, so "MetropolisDark" comes before
            // "Office2013".
            Themes = new ObservableCollection<string>(DevExpress.Xpf.Core.Theme.Themes
                .Where(i => i.Name.Any(a => themes.Contains(i.Name)))
                .Select(i => i.Name).OrderBy(q => q).ToList());

            Languages = new ObservableCollection<LanguageBinding>(LanguageBinding.GetAllAvailableLanguages());

            var currentCulture = Thread.CurrentThread.CurrentCulture;
            // Matches by LCID. If no available language has the thread culture's LCID, the field
            // stays null. Fields are assigned directly, not through the setters, so construction
            // neither saves settings nor prompts for a restart.
            _currentLanguage = Languages.FirstOrDefault(c => Equals(c.Culture.LCID, currentCulture.LCID));
            _minimizeOnClose = App.Client.CurrentSettings.MinimizeOnClose;
        }
        
        private void SaveTheme(string themeName)
        {
            // An unchanged theme skips both the save and the restart prompt.
            if (App.Client.CurrentSettings.ApplicationTheme == themeName)
            {
                return;
            }

            App.Client.CurrentSettings.ApplicationTheme = themeName;
            App.Client.SaveSettings();
            RestartApplication();
        }

        private void SaveLanguage()
        {
            // Compares by LCID, so the same culture is never saved twice and never triggers a
            // restart.
            if (Thread.CurrentThread.CurrentCulture.LCID == CurrentLanguage.Culture.LCID)
            {
                return;
            }

            // Setting both cultures makes formatting and resource lookup on this thread follow the
            // new language. The stored name, for example "de-DE", is what is kept across a
            // restart.
            Thread.CurrentThread.CurrentCulture = CurrentLanguage.Culture;
            Thread.CurrentThread.CurrentUICulture = CurrentLanguage.Culture;

            App.Client.CurrentSettings.Language = CurrentLanguage.Culture.Name;
            App.Client.SaveSettings();

            RestartApplication();
        }

        private void RestartApplication()
        {
            // The settings are saved before this dialog opens, so answering No keeps the new
            // choice for the next start.
            JalrotorMessageBoxHelper.ShowDialog(
                ApplicationSettingsViewResource.RestartMessage,
                ApplicationSettingsViewResource.RestartTitle,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                uiScale: OptionWpfHelper.ApplicationUiScale,
                confirmAction: () =>
                {
                    // Shuts down with exit code 16, then starts a new process from the entry
                    // assembly's location.
                    Application.Current.Shutdown(16);
                    Process.Start(Application.ResourceAssembly.Location);
                });
        }

        private void SaveMinimizeOnClose()
        {
            App.Client.CurrentSettings.MinimizeOnClose = MinimizeOnClose;
            App.Client.SaveSettings();
        }

        #region Properties

        /// <summary>
        /// Contains all available application themes.
        /// </summary>
        public ObservableCollection<string> Themes
        {
            get => _themes;
            set => SetProperty(ref _themes, value, () => Themes);
        }

        public ObservableCollection<LanguageBinding> Languages { get; }

        /// <summary>
        /// Currently choosen application theme.
        /// </summary>
        public string CurrentTheme
        {
            // Falls back to "Office2013" when no application theme name is set.
            get => ApplicationThemeHelper.ApplicationThemeName ?? "Office2013";
            set
            {
                if (CurrentTheme == value)
                {
                    return;
                }

                // This setter stores nothing itself, and the getter still reads
                // ApplicationThemeHelper. SaveTheme writes the new name only into the settings.
                RaisePropertyChanged(() => CurrentTheme);
                SaveTheme(value);
            }
        }

        /// <summary>
        /// Minimize the application into the systemtray
        /// instead of closing it.
        /// </summary>
        public bool MinimizeOnClose
        {
            get => _minimizeOnClose;
            set
            {
                // Saves on every assignment, even when the value does not change.
                SetProperty(ref _minimizeOnClose, value, () => MinimizeOnClose);
                SaveMinimizeOnClose();
            }
        }

        /// <summary>
        /// Current application language.
        /// </summary>
        public LanguageBinding CurrentLanguage
        {
            get => _currentLanguage;
            set
            {
                if (CurrentLanguage == value)
                {
                    return;
                }

                // The field must be updated before SaveLanguage runs, because SaveLanguage reads
                // CurrentLanguage.
                _currentLanguage = value;
                RaisePropertyChanged(() => CurrentLanguage);
                SaveLanguage();
            }
        }
        #endregion

        #region IDispose

        /// <inheritdoc />    
        public override void Dispose()
        { }

        #endregion
    }
}
