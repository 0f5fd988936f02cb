/*
 * Backs the application settings view. It reads the theme, language, tray, close, autostart,
 * server callback and credential exchange options into cached fields, taking them from the
 * session's ClientSettings and from the startup manager. Each option is written back as soon as
 * its bound property is set. Theme and language changes end by asking the user to restart; on OK,
 * the client is flagged for restart and the shutdown command runs. The server callback option is
 * persisted only while the server reports online.
 */
using DevExpress.Xpf.Core;
using PsrBaseTheme;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using AlleLio.Language;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace PsrWpfClient.ViewModel.Common
{
	public class ApplicationSettingsViewModel : PsrViewModelBase, IBackstageViewModel
	{
		#region CTOR

		/// <summary>
		/// The constructor assigns backing fields directly, so choosing the initial theme and
		/// language does not trigger the save-and-restart path in the setters.
		/// </summary>
		public ApplicationSettingsViewModel()
		{
			Model = new ApplicationSettingsModel();

			Themes = new ObservableCollection<KeyValuePair<PsrThemeName, string>>(ClientThemeHelper.GetThemes());
			// If the active theme is not listed, FirstOrDefault yields a default pair rather than
			// null.
			_currentTheme = Themes.FirstOrDefault(t => t.Key == ClientThemeHelper.GetCurrentThemeName());

			Languages = new ObservableCollection<LanguageBinding>(LanguageBinding.GetAllAvailableLanguages());
			var currentLanguage = Thread.CurrentThread.CurrentCulture;
			// Languages are matched to the thread culture by LCID only.
			_currentLanguage = Languages.FirstOrDefault(c => Equals(c.Culture.LCID, currentLanguage.LCID));

			if (_currentLanguage == null)
			{
				// If no language has the exact LCID and that LCID is 1031, the language with LCID
				// 7 is tried next; any other unmatched culture falls straight to the first listed
				// language.
				if (currentLanguage.LCID == 1031)
				{
					_currentLanguage = Languages.FirstOrDefault(l => l.Culture.LCID == 7);
				}
				if (_currentLanguage == null)
				{
					_currentLanguage = Languages.FirstOrDefault();
				}
				// Passing false applies and persists the fallback language without a restart
				// prompt while the view model is still being built.
				SaveLanguage(false);
			}

			_registerServerCallback = CurrentSession.GetSettings<ClientSettings>().RegisterServerCallback;
			_startMinimizedToSystemTray = CurrentSession.GetSettings<ClientSettings>().StartMinimizedToSystemTray;
			_minimizeOnClose = CurrentSession.GetSettings<ClientSettings>().MinimizeOnClose;
			_isCredentialExchangeServiceActivated = CurrentSession.GetSettings<ClientSettings>().IsCredentialExchangeServiceActivated;
			_startOnWindowsStart = StartupManager.IsInStartup();
		}

		/// <summary>
		/// Only refresh the cached propertys for changes by another application run.
		/// </summary>
		public void Refresh()
		{
			// Only the cached fields are reassigned, so no PropertyChanged is raised, and theme
			// and language are not re-read.
			_registerServerCallback = CurrentSession.GetSettings<ClientSettings>().RegisterServerCallback;
			_startMinimizedToSystemTray = CurrentSession.GetSettings<ClientSettings>().StartMinimizedToSystemTray;
			_minimizeOnClose = CurrentSession.GetSettings<ClientSettings>().MinimizeOnClose;
			_isCredentialExchangeServiceActivated = CurrentSession.GetSettings<ClientSettings>().IsCredentialExchangeServiceActivated;
			_startOnWindowsStart = StartupManager.IsInStartup();
		}

		#endregion


		#region Prpoerties

		public ApplicationSettingsModel Model { get; }

		public bool IsServerOnline
		{
			get
			{
				// A missing health status service counts as offline.
				return CurrentSession.HealthStatusService != null && CurrentSession.HealthStatusService.IsServerOnline;
			}
		}

		public ObservableCollection<KeyValuePair<PsrThemeName, string>> Themes { get; }

		public ObservableCollection<LanguageBinding> Languages { get; }


		private KeyValuePair<PsrThemeName, string> _currentTheme;
		public KeyValuePair<PsrThemeName, string> CurrentTheme
		{
			get { return _currentTheme; }
			set
			{
				// SaveTheme runs only when SetProperty reports a change, so reselecting the
				// current theme does nothing.
				if (SetProperty(ref _currentTheme, value, () => CurrentTheme))
				{
					SaveTheme(value.Key);
				}
			}
		}

		private bool _registerServerCallback;
		public bool RegisterServerCallback
		{
			get { return _registerServerCallback; }
			set
			{
				// Unlike CurrentTheme, the save runs on every set, even when the value is
				// unchanged.
				SetProperty(ref _registerServerCallback, value, () => RegisterServerCallback);
				SaveRegisterServerCallback();
			}
		}


		private bool _startMinimizedToSystemTray;
		public bool StartMinimizedToSystemTray
		{
			get { return _startMinimizedToSystemTray; }
			set
			{
				SetProperty(ref _startMinimizedToSystemTray, value, () => StartMinimizedToSystemTray);
				SaveStartMinimizedToSystemTray();
			}
		}

		private bool _minimizeOnClose;
		public bool MinimizeOnClose
		{
			get { return _minimizeOnClose; }
			set
			{
				SetProperty(ref _minimizeOnClose, value, () => MinimizeOnClose);
				SaveMinimizeOnClose();
			}
		}

		private bool _startOnWindowsStart;
		public bool StartOnWindowsStart
		{
			get { return _startOnWindowsStart; }
			set
			{
				SetProperty(ref _startOnWindowsStart, value, () => StartOnWindowsStart);
				SaveAutoStart();
			}
		}

		private bool _isCredentialExchangeServiceActivated;
		public bool IsCredentialExchangeServiceActivated
		{
			get => _isCredentialExchangeServiceActivated;
			set
			{
				SetProperty(ref _isCredentialExchangeServiceActivated, value, () => IsCredentialExchangeServiceActivated);
				SaveIsCredentialExchangeServiceActivated();
				// The restart notice appears on every set, but no restart is started here; the
				// value is only persisted.
				JalrotorMessageBoxHelper.ShowDialog(ApplicationSettingsViewResource.CredentialExchangeRestartRequiredMessage, ApplicationSettingsViewResource.CredentialExchangeRestartRequiredTitle, MessageBoxButton.OK, MessageBoxImage.Information, OptionWpfHelper.ApplicationUiScale);
			}
		}

		private LanguageBinding _currentLanguage;
		public LanguageBinding CurrentLanguage
		{
			get { return _currentLanguage; }
			set
			{
				// Assigning the same binding again returns early, so nothing is saved and no
				// restart prompt appears.
				if (CurrentLanguage == value) { return; }
				_currentLanguage = value;
				RaisePropertyChanged(() => CurrentLanguage);
				SaveLanguage();
			}
		}

		#endregion


		#region Methods

		private void SaveTheme(PsrThemeName themeName)
		{
			try
			{
				var themeString = themeName.ToString();
				if (string.IsNullOrWhiteSpace(themeString))
				{
					return;
				}

				// An unchanged theme returns before RestartApplication, so no prompt appears. A
				// failure while saving is reported, but the method still falls through to the
				// restart prompt.
				if (CurrentSession.GetSettings<ClientSettings>().ApplicationTheme == themeString)
				{
					return;
				}

				CurrentSession.GetSettings<ClientSettings>().ApplicationTheme = themeString;

				CurrentSession.SaveSettings();
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}

			RestartApplication();
		}

		private void SaveLanguage(bool askForRestart = true)
		{
			try
			{
				// If the thread already uses the selected LCID, the return leaves the method, so
				// nothing is written and no restart is offered.
				if (Thread.CurrentThread.CurrentCulture.LCID == CurrentLanguage.Culture.LCID)
				{
					return;
				}

				// Both the formatting culture and the UI culture of the current thread are
				// switched before the culture name is persisted.
				Thread.CurrentThread.CurrentCulture = CurrentLanguage.Culture;
				Thread.CurrentThread.CurrentUICulture = CurrentLanguage.Culture;

				CurrentSession.GetSettings<ClientSettings>().Language = CurrentLanguage.Culture.Name;

				CurrentSession.SaveSettings();
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex, true);
			}

			if (askForRestart)
			{
				RestartApplication();
			}
		}

		private void RestartApplication()
		{
			var close = false;

			// The dialog is modal and confirmAction sets close only when OK is pressed. Closing the
			// dialog any other way leaves close false and cancels the restart.
			JalrotorMessageBoxHelper.ShowDialog(ApplicationSettingsViewResource.RestartMessage, ApplicationSettingsViewResource.RestartTitle, MessageBoxButton.OK, MessageBoxImage.Information, OptionWpfHelper.ApplicationUiScale, confirmAction: () => { close = true; });

			if (!close)
			{
				return;
			}

			// The flag is set before the shutdown command so that this shutdown is marked as a
			// restart.
			App.Client.RestartClientOnClosing = true;

			StaticCommands.ApplicationShutdownCommand.Execute(null);
		}

		private void SaveRegisterServerCallback()
		{
			// While offline, the new value stays only in the cached field and is neither saved nor
			// sent. Refresh would read the stored value back.
			if (!IsServerOnline)
			{
				return;
			}

			CurrentSession.GetSettings<ClientSettings>().RegisterServerCallback = RegisterServerCallback;

			CurrentSession.SaveSettings();

			// Settings are saved before the model call. An InvalidOperationException from
			// registering or unregistering is only logged, and the saved value remains.
			try
			{
				if (RegisterServerCallback)
				{
					Model.RegisterServerCallback();
				}
				else
				{
					Model.UnregisterServerCallback();
				}
			}
			catch (InvalidOperationException ex)
			{
				DebugHelper.AddDebugEntry(ex);
			}
		}

		private void SaveIsCredentialExchangeServiceActivated()
		{
			CurrentSession.GetSettings<ClientSettings>().IsCredentialExchangeServiceActivated = IsCredentialExchangeServiceActivated;

			CurrentSession.SaveSettings();
		}

		private void SaveStartMinimizedToSystemTray()
		{
			CurrentSession.GetSettings<ClientSettings>().StartMinimizedToSystemTray = StartMinimizedToSystemTray;

			CurrentSession.SaveSettings();
		}

		private void SaveMinimizeOnClose()
		{
			CurrentSession.GetSettings<ClientSettings>().MinimizeOnClose = MinimizeOnClose;

			CurrentSession.SaveSettings();
		}

		/// <summary>
		/// Autostart is not kept in ClientSettings; the startup manager is both where it is stored
		/// and what the constructor and Refresh read.
		/// </summary>
		private void SaveAutoStart()
		{
			if (StartOnWindowsStart)
			{
				StartupManager.AddApplicationToStartup();
				return;
			}

			StartupManager.RemoveApplicationFromStartup();
		}

		/// <summary>
		/// The view model holds nothing of its own to release, so the override is empty.
		/// </summary>
		public override void Dispose()
		{
		}

		#endregion
	}
}
