using DevExpress.Mvvm;
using WelroDex;
using PrisaRio;
using TelneNia;
using TelneNia.Handler;
using PelreTec.Structure;
using AlleLio.Language;
using BridaTix.BindingObjects;
using BridaTix.Controls;
using BridaTix.Helpers;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using MtoSerializationLib;
using Timer = System.Timers.Timer;

namespace PsrOfflineWpfClient.Wpf.Utils
{
	/// <summary>
	/// The current psr offline client info
	/// </summary>
	public class PsrOfflineClient : BindableBase, IDisposable
	{
		#region Private variables

		private Timer _applicationTimer;
		private double _loadingTime;
		private double _applicationRuntime;
		private bool _isDebugMode;
		private bool _isApplicationWaitIndicatorVisible;
		private string _waitIndicatorText;
		private bool _autoSelectDatabaseAndUser;
		private string _autoSelectedDatabaseName;
		private string _autoUserName;
		private string _currentDatabaseName;
		private string _currentUserName;

		#endregion Private variables

		/// <summary>
		/// The text options used for the password quality texts in the WPF BaseEdit
		/// </summary>
		public static PasswordBoxQualityTexts PasswordBoxEditQualityTexts => new PasswordBoxQualityTexts(
			HandlerResource.PasswordQualityLevel0Name,
			HandlerResource.PasswordQualityLevel1Name,
			HandlerResource.PasswordQualityLevel2Name);

		/// <summary>
		/// Basic constructor
		/// </summary>
		private PsrOfflineClient()
		{
			// Runs before the argument parsing in the public constructor. A client built with null
			// arguments still has a session id, a running runtime timer and, if the resource
			// loads, an icon.
			GenerateNewSessionId();
			StartApplicationTimer();
			InitApplicationIcon();
		}

		/// <summary>
		/// Constructor with the start parameters
		/// </summary>
		/// <param name="args"></param>
		public PsrOfflineClient(params string[] args)
			: this()
		{

			// With null arguments, debug mode and automatic login stay off.
			if (args == null)
			{
				return;
			}

			var arguments = args.ToList();
			// This is an exact, case-sensitive element match. Only an argument equal to debug
			// turns on debug mode; a longer argument such as -debug does not.
			IsDebugMode = arguments.Contains(@"debug");

			// Only the first argument starting with /logindata is used, and the prefix check is
			// case-sensitive.
			var loginData = arguments.FirstOrDefault(a => a.StartsWith(@"/logindata"));
			if (!string.IsNullOrWhiteSpace(loginData))
			{
				//get the database name and username
				AutoSelectDatabaseAndUser = true;
				// Example: /logindata db='Main'; u='admin' gives database Main and user admin. If
				// the text does not fit the pattern, both group values are empty, so the names
				// become empty strings while AutoSelectDatabaseAndUser is already true.
				var groups = Regex.Match(loginData, @"/logindata db='(?<databaseName>.*)';\s*u='(?<userName>.*)'").Groups;
				AutoSelectedDatabaseName = groups[(@"databaseName")].ToString();
				AutoUserName = groups[(@"userName")].ToString();
			}
		}

		#region Public methods/properties

		/// <summary>
		/// The current session id
		/// </summary>
		public OmSessionId SessionId { get; set; }

		/// <summary>
		/// The current PsrOfflineClient settings object
		/// </summary>
		public OfflineClientSettings CurrentSettings { get; set; }

		/// <summary>
		/// Loading time needed to start whole application in millisecond
		/// </summary>
		public double LoadingTime
		{
			get => _loadingTime;
			set => SetProperty(ref _loadingTime, value, () => LoadingTime);
		}

		/// <summary>
		/// Time since the client was started in millisecond
		/// </summary>
		public double ApplicationRuntime
		{
			get => _applicationRuntime;
			set => SetProperty(ref _applicationRuntime, value, () => ApplicationRuntime);
		}

		/// <summary>
		/// Debug mode is enabled
		/// </summary>
		public bool IsDebugMode
		{
			get => _isDebugMode;
			set => SetProperty(ref _isDebugMode, value, () => IsDebugMode);
		}

		/// <summary>
		/// Visibility flag of the application wait indicator
		/// </summary>
		public bool IsApplicationWaitIndicatorVisible
		{
			get => _isApplicationWaitIndicatorVisible;
			private set => SetProperty(ref _isApplicationWaitIndicatorVisible, value, () => IsApplicationWaitIndicatorVisible);
		}

		/// <summary>
		/// Text show in the application wait indicator
		/// </summary>
		public string WaitIndicatorText
		{
			get => _waitIndicatorText;
			private set => SetProperty(ref _waitIndicatorText, value, () => WaitIndicatorText);
		}

		/// <summary>
		/// The application icon
		/// </summary>
		public Icon ApplicationIcon { get; private set; }

		/// <summary>
		/// The notification service object that shows black notification boxes
		/// </summary>
		public INotificationService NotificationService { get; internal set; }

		/// <summary>
		/// True if the database should be selected and the user should log in automatically
		/// </summary>
		public bool AutoSelectDatabaseAndUser
		{
			get => _autoSelectDatabaseAndUser;
			set => SetProperty(ref _autoSelectDatabaseAndUser, value, () => AutoSelectDatabaseAndUser);
		}

		/// <summary>
		/// Name of the database object which has to be auto selected
		/// </summary>
		public string AutoSelectedDatabaseName
		{
			get => _autoSelectedDatabaseName;
			set => SetProperty(ref _autoSelectedDatabaseName, value, () => AutoSelectedDatabaseName);
		}


		/// <summary>
		/// Name of the user to auto login
		/// </summary>
		public string AutoUserName
		{
			get => _autoUserName;
			set => SetProperty(ref _autoUserName, value, () => AutoUserName);
		}

		/// <summary>
		/// Name of the current database
		/// </summary>
		public string CurrentDatabaseName
		{
			get => _currentDatabaseName;
			set => SetProperty(ref _currentDatabaseName, value, () => CurrentDatabaseName);
		}

		/// <summary>
		/// Name of the current user
		/// </summary>
		public string CurrentUserName
		{
			get => _currentUserName;
			set => SetProperty(ref _currentUserName, value, () => CurrentUserName);
		}

		/// <summary>
		/// Creates a new unique session id
		/// </summary>
		public void GenerateNewSessionId()
		{
			SessionId = new OmSessionId(Guid.NewGuid().ToString());
		}

		/// <summary>
		/// Shows the application wait indicator with the given text
		/// </summary>
		/// <param name="waitingText">The text shown in the wait indicator</param>
		public void ShowApplicationWaitIndicator(string waitingText)
		{
			WaitIndicatorText = waitingText;
			IsApplicationWaitIndicatorVisible = true;
		}

		/// <summary>
		/// Hides the application wait indicator again
		/// </summary>
		public void HideApplicationWaitIndicator()
		{
			IsApplicationWaitIndicatorVisible = false;
		}

		/// <summary>
		/// Saves the current local client settings into the config file
		/// </summary>
		public void SaveSettings()
		{
			//save last stored settings
			JsonFileHelper.SaveJsonFile(CurrentSettings, ConstClient.PsrConfigPath);
		}

		/// <summary>
		/// Loads the local client saved settings from the config file
		/// </summary>
		public OfflineClientSettings LoadSettings()
		{
			//load last stored settings
			return JsonFileHelper.LoadJsonFile<OfflineClientSettings>(ConstClient.PsrConfigPath);
		}

		/// <summary>
		/// Show a black message box informing the user of some event or asking the geting some input
		/// </summary>
		/// <param name="message">Message text</param>
		/// <param name="command">The command executed when the messagebox is closed again</param>
		public void ShowNotification(string message, ICommand command = null)
		{
			// Without a notification service the message is dropped without notice.
			if (NotificationService == null)
			{
				return;
			}
			// Invoke is synchronous, so the caller waits until the dialog call has run on the UI
			// thread. When Application.Current is null, nothing is shown.
			Application.Current?.Dispatcher.Invoke(() =>
			{
				Win8NotificationDialog.Show(NotificationService, message, command);
			});
		}

		public void CloseAllWindows()
		{
			// The loop iterates from the end because each closed window leaves
			// Application.Current.Windows, which would shift later indexes in a forward loop.
			// Index 0 is never closed; it is taken to be the main window. Windows that are not
			// DXWindow stay open.
			try
			{
				// Close every window except main window
				for (var i = Application.Current.Windows.Count - 1; i > 0; i--)
				{
					(Application.Current.Windows[i] as DXWindow)?.Close();
				}
			}
			catch (Exception exception)
			{
				PsrTrace.ReportMessage(null, "Exception on CloseAllWindows", exception);
			}
		}

		#endregion Public methods/properties

		#region Private  methods/properties

		/// <summary>
		/// Inits the application timer for updating the runtime
		/// </summary>
		private void StartApplicationTimer()
		{
			ApplicationRuntime = 0;
			// The interval is 1000 ms, so the runtime advances in whole seconds.
			_applicationTimer = new Timer(1000);
			_applicationTimer.Elapsed += (s, e) =>
			{
				// Elapsed fires on a thread-pool thread, so ApplicationRuntime and its change
				// notification are raised off the UI thread. Each tick adds the interval: after
				// five ticks the value is 5000 ms.
				ApplicationRuntime += _applicationTimer.Interval;
			};
			_applicationTimer.Start();
		}

		#endregion

		#region IDisposable implementation

		public void Dispose()
		{

		}

		#endregion IDisposable implementation

		private void InitApplicationIcon()
		{
			try
			{
				// A missing or unreadable icon leaves ApplicationIcon null. The failure is only
				// added as a debug entry, so construction continues.
				var iconStream = Application.GetResourceStream(new Uri(@"pack://application:,,,/PSROfflineClient;component/PSR.ico", UriKind.Absolute))?.Stream;
				if (iconStream == null)
				{
					return;
				}
				ApplicationIcon = new Icon(iconStream);
				iconStream.Dispose();
			}
			catch (Exception ex)
			{
				DebugHelper.AddDebugEntry(ex);
			}
		}

		/// <summary>
		/// Set the wpf language from the current option language
		/// </summary>
		public void SetLanguage()
		{
			// Nothing changes when no settings are loaded or no language is stored.
			var language = App.Client.CurrentSettings?.Language;
			if (language == null)
			{
				return;
			}
			// An unknown culture name throws CultureNotFoundException, which this method does not
			// catch.
			var currentCulture = new CultureInfo(language);
			// These defaults apply to threads created afterwards. The next two lines set the
			// current thread, which already has its own culture.
			CultureInfo.DefaultThreadCurrentCulture = currentCulture;
			CultureInfo.DefaultThreadCurrentUICulture = currentCulture;
			Thread.CurrentThread.CurrentCulture = currentCulture;
			Thread.CurrentThread.CurrentUICulture = currentCulture;

			// WPF accepts only one metadata override per type for a dependency property, so a
			// second call of this method in the same process throws. Elements without their own
			// Language take this default, so formatted numbers and dates follow the chosen
			// culture.
			FrameworkElement.LanguageProperty.OverrideMetadata(
				typeof(FrameworkElement),
				new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(currentCulture.IetfLanguageTag)));
		}

	}
}
