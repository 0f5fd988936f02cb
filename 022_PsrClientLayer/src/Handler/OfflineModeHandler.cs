/*
 * Runs background synchronisation of a per-user offline database for one session. Initialize
 * stores the operations object and an RSA-encrypted user password, then starts a timed thread
 * whose callback is OfflineSyncTick. QueueOfflineModeSync asks that thread for an extra run. Each
 * tick checks options and a running flag, prompts for a password if the stored one decrypts to
 * empty, and then starts a ProgressTask that calls DoOfflineSync, which hands the settings to the
 * operations object. ClearOfflineOperations and Close cancel and drop the operations object, and
 * Close also stops the timed thread.
 */
using PsrClientLayer.Enums;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;

using PsrClientLib;

using PrisaRio;

using QuaveVia;
using QuaveVia.PsrService;

using System;
using System.IO;
using System.Linq;
using System.Windows;

using MiriTra;

using TorsaRo.PBKDF2;

using TorsaRo;

using WelroDex;

using JalrotorStringLib;

using JalrotorThreadingLib;

using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.Request;

using PsrClientLayer.Models;

using AlleLio.Language;

using UserType = QuaveVia.PsrService.JalrotorOrganisationUnitUserType;

namespace PsrClientLayer.Handler
{
	internal class OfflineModeHandler : HandlerBase
	{
		//Transporting a decrypted passwords again modifies and endagers the memory contents around it, so we encrypt it once and save it till there is an sync,
		// where we have to give the server the password to decrypt the keyfile anyways, so it lies in memory, where we dont want it anyways
		private byte[] _encryptedUserpassword;

		/// <summary>
		/// Timed thread created in Initialize with OfflineSyncTick as its callback; Close stops it,
		/// disposes it and sets it to null.
		/// </summary>
		private TimedExecuteThread _offlineModeChecker;
		/// <summary>
		/// Set after the disabled-option message has been traced once, so later syncs with
		/// OfflineModeEnabled off return silently.
		/// </summary>
		private bool _offlineModeNotAllowedMessageShown;
		/// <summary>
		/// Null until Initialize and again after ClearOfflineOperations; DoOfflineSync and
		/// QueueOfflineModeSync throw while it is null.
		/// </summary>
		private IOfflineModeOperations _operations;

		public bool IsOfflineModeSyncEnabled { get; private set; }
		/// <summary>
		/// True only when the session's OfflineModeSyncTimespan option has a value; Initialize uses
		/// the same option for the tick interval.
		/// </summary>
		public bool IsAutomaticIntervalOfflineModeSyncEnabled => HandlerManager.GetSession(SessionId).OptionHandler.OfflineModeSyncTimespan != null;

		public bool IsOfflineSyncCurrentlyRunning { get; private set; }

		/// <summary>
		/// True only when auto-logon is configured and its stored data comes back non-null.
		/// </summary>
		private bool IsAutologinActive()
		{
			if (AutoLogonUtils.HasAutoLogonConfigured() == false)
				return false;

			if (AutoLogonUtils.GetAutoLogonData() == null)
				return false;

			return true;
		}

		public bool OfflineModeSyncAfterSave =>
			OptionHelper.GetInstance(SessionId).GetBoolOption("OfflineModeSyncAfterSave", false, false, false);

		public bool OfflineModeSyncAfterLogon =>
			OptionHelper.GetInstance(SessionId).GetBoolOption("OfflineModeSyncAfterLogon", false, false, false);

		/// <summary>
		/// Exposes the current operations object through its events interface; null before
		/// Initialize or after ClearOfflineOperations.
		/// </summary>
		public IOfflineModeEvents OfflineModeOperations => _operations;

		/// <summary>
		/// Only QueueOfflineModeSync checks this flag; timer ticks still run while it is set.
		/// </summary>
		public bool PauseOfflineSync { get; set; }

        /// <summary>
        /// Guards the check-and-set of IsOfflineSyncCurrentlyRunning in OfflineSyncTick, so two
        /// ticks cannot both pass the guard.
        /// </summary>
        private readonly object _isOfflineSyncCurrentlyRunningLock = new object();

		public OfflineModeHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
			: base(sessionId, connection)
		{
		}

		/// <summary>
		/// Called from inside the ProgressTask built by OfflineSyncTick. The field is read into a
		/// local so that a concurrent ClearOfflineOperations setting _operations to null does not
		/// change the instance used below.
		/// </summary>
		private void DoOfflineSync(byte[] encryptedUserPassword, ProgressTask task)
		{
			IOfflineModeOperations operations = _operations;
			if (operations == null)
			{
				throw new InvalidOperationException("OfflineMode disabled! (Debug: Initialize was not yet called)");
			}

			HandlerSession session = HandlerManager.GetSession(SessionId);

			// we show this message only once
			if (!session.OptionHandler.GetBoolOption("OfflineModeEnabled", false, false, false))
			{
				if (!_offlineModeNotAllowedMessageShown)
				{
					PsrTrace.ReportMessage(session.Connection.DatabaseName, OfflineModeHandlerResource.OfflineSyncDisabled, EscalationLevels.NormalMessage, PsrTraceCategories.ClientOfflineMode);
					_offlineModeNotAllowedMessageShown = true;
					
				}

				return;
			}

			// A missing or non-string option leaves DbDirectoryPath null. The operations object
			// receives it as is, together with the connection string whose brace placeholders are
			// still in it.
			JalrotorOptionString dbDirPath = session.OptionHandler.GetOption("OfflineModeDatabaseDirectory", CurrentSession.User, false, false) as JalrotorOptionString;

			var odbcConnectionString = "Data Source = {CEDBPATH};Persist Security Info = False;Max Buffer Size=10240;Max Database Size=4091;Password={Password}";

			OfflineModeSettings settings = new OfflineModeSettings
			{
				DbDirectoryPath = dbDirPath?.ValueString,
				OdbcConnectionString = odbcConnectionString
			};

			// This is the last cancellation check before the sync is handed over; the task itself
			// is passed along with it.
			if (task.CheckIfCancelRequested())
			{
				return;
			}

			operations.DoOfflineSync(SessionId, Connection, encryptedUserPassword, settings, task);
		}
		/// <summary>
		/// Serves as the dialog check when an offline profile already exists; the operations object
		/// judges the entered bytes for the current user id and database name.
		/// </summary>
		private bool CheckOfflineDbPassword(byte[] offlineDbPassword)
		{
			bool isCorrectOfflineDbPassword =
				_operations.IsCorrectOfflineDbPassword(Connection.CurrentUser.Id, Connection.DatabaseName, offlineDbPassword);
			return isCorrectOfflineDbPassword;
		}
		/// <summary>
		/// Serves as the dialog check for users with an AD credential requirement. In master-key
		/// mode the password is encrypted with the server's public key and checked against Active
		/// Directory; otherwise it is hashed and compared with the stored user hash. Any exception
		/// is traced and counts as a wrong password.
		/// </summary>
		private bool CheckUserPassword(byte[] userPassword)
		{
			try
			{
				if (OrganisationUnitHelper.IsCurrentUserInMasterKeyMode(SessionId))
				{
					var session = HandlerManager.GetSession(SessionId);
					var encryptedUserPassword = JalrotorEncryption.EncryptWithPublicKey(session.RightHandler.GetServerPublicKey(), userPassword);

					var isCorrectActiveDirectoryUserPassword = session.ActiveDirectoryHandler.CheckCurrentActiveDirectoryCredentials(encryptedUserPassword);
					return isCorrectActiveDirectoryUserPassword;
				}

				var setting = HandlerManager.GetSession(SessionId);

				// Runs PBKDF2 over the entered password and the current organisation unit user's
				// salt with 100000 iterations, and sends the resulting key to CheckUserHashEquals.
				const int defaultPasswordHashingIterations = 100000;
				byte[] userSalt = setting.Connection.OrganisationOperations.GetCurrentOrganisationUnitUserSalt();
				JalrotorPbkdf2 passwordHashingFunction = new JalrotorPbkdf2(userPassword, userSalt, defaultPasswordHashingIterations, 32);
				var hash = passwordHashingFunction.Key;

				bool isCorrectUserHash = setting.Connection.CheckUserHashEquals(hash);
				return isCorrectUserHash;
			}
			catch (Exception exc)
			{
				PsrTrace.ReportMessage(null, "Exception on CheckUserHash", exc, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
				return false;
			}
		}

		/// <summary>
		/// Callback of the timed thread. It is skipped entirely for structure-builder users and for
		/// light clients, before the running flag is touched.
		/// </summary>
		private async void OfflineSyncTick(DateTime lastExecutionTime, CancelationToken cancelationToken,
			object passedThroughDataObject, bool isManuallyQueued)
		{
			if (CurrentSession.User?.UserType == UserType.StructureBuilder || OptionHelper.GetInstance(SessionId).GetBoolOption("UseLightClient", false, false, false))
				return;

			try
			{
				// The test-and-set under the lock lets only one tick proceed; the later exits
				// clear the flag again.
				lock (_isOfflineSyncCurrentlyRunningLock)
				{
					if (IsOfflineSyncCurrentlyRunning)
						return;

					IsOfflineSyncCurrentlyRunning = true;
				}

				// A timer tick with no sync trigger configured (no interval, not after logon, not
				// after save) does nothing. A manual request skips both this check and the
				// database-existence check that follows.
				if (isManuallyQueued == false && IsAutomaticIntervalOfflineModeSyncEnabled == false && OfflineModeSyncAfterLogon == false && OfflineModeSyncAfterSave == false)
				{
					lock (_isOfflineSyncCurrentlyRunningLock)
					IsOfflineSyncCurrentlyRunning = false;
					return;
				}

				if (isManuallyQueued == false && DoesOfflineDbExist() == false)
				{
					lock (_isOfflineSyncCurrentlyRunningLock)
						IsOfflineSyncCurrentlyRunning = false;
					return;
				}

				#region Getting Master Password

				// An empty decrypted password means none is stored yet, so the user is prompted.
				// Which dialog appears, and which check it uses, depends on the server's
				// first-authentication answer.
				if (string.IsNullOrEmpty(CurrentSession.CurrentUserKey.GetRsa().Decrypt(_encryptedUserpassword).GetText()))
				{
					// master pw not given, promting for it
										var firstAuthenticatorRequest = new FirstAuthenticatorRequest
									{
										Database = Connection.DatabaseName,
										Username = Connection.CurrentUser.UserName,
						ClientInformation = new PsrAuthenticationObjectLib.Authentication.Request.ClientInformation
						{
							ClientComputerName = Connection.CurrentConnection.ClientComputerName,
							ClientUser = Connection.CurrentConnection.ClientUser,
							ClientType = Connection.CurrentConnection.ClientType,
							ClientVersion = Connection.CurrentConnection.ClientVersion,
							ClientInstanceId = Connection.CurrentConnection.ClientInstanceId,
							ClientMacAdress = Connection.CurrentConnection.ClientMacAdress
						},
					};
					// The result is cast with as, so any other result type becomes null and leads
					// to the exception in the else branch.
					var firstAuthentication = Connection.AuthOperations.GetFirstAuthentication(firstAuthenticatorRequest) as PossibleAuthCredentialRequirements;

					if (firstAuthentication != null)
					{
						// An AD password requirement means the account password is asked for and
						// verified by CheckUserPassword.
						bool ADAuth = firstAuthentication.PossibleAuthenticationCredentialRequirements.Any(x => x is PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement.AdPasswordCredentialRequirement);
						string userPassword = null;

						if (ADAuth)
						{
							userPassword = ModelDelegate.ShowDialogInsertPassword(new ShowDialogInsertPasswordArgs
							{
								CheckPasswordFunc = CheckUserPassword,
								Message = OfflineModeSyncResource.OfflineModeSyncInsertPassword,
								Title = OfflineModeSyncResource.OfflineModeSyncInsertPasswordTitle,
								ConfirmPasswordRequired = false
							});
						}
						else
						{
							// Without AD, an offline database that already has a profile for this
							// user needs its existing password, checked by CheckOfflineDbPassword.
							// Otherwise a new password is taken, and its check always returns
							// true.
							bool doesProfileExist = DoesOfflineDbExist() && DoesProfileForUserExist();

							if (doesProfileExist)
							{
								userPassword = ModelDelegate.ShowDialogInsertPassword(new ShowDialogInsertPasswordArgs
								{
									CheckPasswordFunc = CheckOfflineDbPassword,
									Message = OfflineModeSyncResource
										.OfflineModeSyncInsertOfflineDbPassword,
									Title = OfflineModeSyncResource
										.OfflineModeSyncInsertOfflineDbPasswordTitle,
									ConfirmPasswordRequired = false
								});
							}
							else
							{
								userPassword = ModelDelegate.ShowDialogInsertPassword(new ShowDialogInsertPasswordArgs
								{
									CheckPasswordFunc = (byte[] x) => true,
									Message = OfflineModeSyncResource
										.OfflineModeSyncInsertNewOfflineDbPassword,
									Title = OfflineModeSyncResource
										.OfflineModeSyncInsertNewOfflineDbPasswordTitle
								});
							}
						}

						// user cancled, skipping
						if (userPassword == null)
						{
							IsOfflineSyncCurrentlyRunning = false;
							return;
						}

						// The password is stored RSA-encrypted with the current user key, so later
						// ticks decrypt it to non-empty text and skip the prompt.
						_encryptedUserpassword = CurrentSession.CurrentUserKey.GetRsa().Encrypt(userPassword.GetBytes());
					}
					else
					{
						IsOfflineSyncCurrentlyRunning = false;
						throw new InvalidOperationException("The user must define his first authentication first");
					}

				}
				#endregion Getting Master Password
			}
			catch (Exception exc)
			{
				// Any failure in the checks or prompts above is shown to the user and clears the
				// running flag.
				ModelDelegate.ShowException(exc);
				IsOfflineSyncCurrentlyRunning = false;
				return;
			}

			// Only manual requests show the started notice; timer runs start silently.
			if (isManuallyQueued)
			{
				ModelDelegate.ShowDialog(new ShowDialogArgs
				{
					InformationText = OfflineModeSyncViewModelResource.OfflineModeSyncStartedMessage,
					Title = OfflineModeSyncViewModelResource.OfflineModeSyncTitle,
					MessageBoxButton = MessageBoxButton.OK,
					MessageBoxImage = MessageBoxImage.Information
				});
			}

			ProgressTask syncTask = new ProgressTask(OfflineModeSyncResource.OfflineModeSyncTaskName,
				PsrAction.OfflineSync, PsrActionType.None, delegate(ProgressTask task)
				{
					IOfflineModeOperations operations = _operations;
					if (operations == null)
					{
						return;
					}

					// Imports stay paused for the whole sync and are resumed in finally, even if
					// the sync throws.
					BaseImportModel.PauseImport = true;
					try
					{
						DoOfflineSync(_encryptedUserpassword, task);
					}
					finally
					{
						BaseImportModel.PauseImport = false;

						// The finished event is raised only while the task manager still accepts
						// new tasks.
						if (SingletonTaskManager.Instance.AllowNewTasks)
							SingletonEvents.Instance.InvokeOfflineSyncFinished();
					}
				},
				new ProgressBehaviour
				{
					ProgressInfoFormatString = OfflineModeSyncResource.OfflineModeSyncTaskName + ": {0}"
				});

			// The running flag is cleared only after the awaited task finishes, so ticks arriving
			// during the sync return at the guard.
			await SingletonTaskManager.Instance.StartTask(syncTask);

			lock (_isOfflineSyncCurrentlyRunningLock)
				IsOfflineSyncCurrentlyRunning = false;
		}

		private bool DoesProfileForUserExist()
		{
			return _operations.DoesProfileForUserExist(Connection.CurrentUser.Id, Connection.DatabaseName);
		}

		/// <summary>
		/// Returns the folder for one user's offline database, named by the user id without dashes.
		/// With an empty config, the name goes under OfflineDB in the directory of
		/// ConstClient.PsrConfigPath. Otherwise the name is appended unless the path already
		/// contains it. Example: config D:\Off with id 0f8fad5b-d9cb-469f-a165-70867728950e gives
		/// D:\Off\0f8fad5bd9cb469fa16570867728950e, and passing that result in again returns it
		/// unchanged.
		/// </summary>
		public static string GetDbDirectory(string configDbDirectory, Guid userId)
		{
			string folderByUserId = userId.ToString().Replace("-", string.Empty);

			if (string.IsNullOrWhiteSpace(configDbDirectory))
			{
				string configDirPath = Path.GetDirectoryName(ConstClient.PsrConfigPath);
				if (string.IsNullOrWhiteSpace(configDirPath))
				{
					throw new NullReferenceException("ConstClient.PsrConfigPath is null!");
				}

				configDbDirectory = Path.Combine(configDirPath, "OfflineDB", folderByUserId);
			}
			else
			{
				if (!configDbDirectory.Contains(folderByUserId))
				{
					return Path.Combine(configDbDirectory, folderByUserId);
				}

			}

			return configDbDirectory;
		}
		/// <summary>
		/// Resolves the folder from the user's directory option through GetDbDirectory and reports
		/// only whether that folder exists, not what it holds.
		/// </summary>
		public bool DoesOfflineDbExist()
		{
			var directoryOption = HandlerManager.GetSession(SessionId).OptionHandler.GetOption("OfflineModeDatabaseDirectory", CurrentSession.User, false, false);
			string dbDirPath = ((directoryOption as QuaveVia.PsrService.JalrotorOptionString)?.ValueString);
			string dbDirectoryPath = GetDbDirectory(dbDirPath, CurrentSession.User.Id);
			return Directory.Exists(dbDirectoryPath);
		}

		/// <summary>
		/// Sets DoCancel on the current operations object before dropping the reference, so a sync
		/// already running with that instance gets the cancel flag.
		/// </summary>
		public void ClearOfflineOperations()
		{
			IsOfflineModeSyncEnabled = false;
			IOfflineModeOperations operations = _operations;
			if (operations != null)
			{
				operations.DoCancel = true;
			}

			_operations = null;
		}

		/// <summary>
		/// Disables sync, stops and disposes the timed thread, then cancels and drops the
		/// operations object.
		/// </summary>
		public override void Close()
		{
			IsOfflineModeSyncEnabled = false;

			base.Close();

			_offlineModeChecker?.Stop(3);
			_offlineModeChecker?.Dispose();
			_offlineModeChecker = null;

			ClearOfflineOperations();
		}

		/// <summary>
		/// Clears any previous operations first, then resets DoCancel on the new object, because
		/// ClearOfflineOperations may have just set it on this same instance.
		/// </summary>
		public void Initialize(IOfflineModeOperations operations, byte[] encryptedUserpassword)
		{
			ClearOfflineOperations();
			operations.DoCancel = false;
			_encryptedUserpassword = encryptedUserpassword;
			_operations = operations;
			// With no interval option set, 1000000 minutes is used. Example: an interval of 30
			// gives an execution delay of 30 minutes. With OfflineModeSyncAfterLogon set the start
			// delay is 10 seconds; without it the start delay is also 30 minutes.
			int timespan = HandlerManager.GetSession(SessionId).OptionHandler.OfflineModeSyncTimespan ?? 1000000;
			TimeSpan execDelay = TimeSpan.FromMinutes(timespan);
			TimeSpan startDelay = OfflineModeSyncAfterLogon ? TimeSpan.FromSeconds(10) : TimeSpan.FromMinutes(timespan);

			_offlineModeChecker = new TimedExecuteThread("OfflineModeSync", CurrentSession.DatabaseName, execDelay, OfflineSyncTick, PsrTraceCategories.ClientOfflineMode);
			_offlineModeChecker.Start(startDelay, null);
			IsOfflineModeSyncEnabled = true;
		}

		/// <summary>
		/// PauseOfflineSync blocks every request. The default isSyncAfterSave true is the
		/// after-save path, which also needs the after-save option and an existing offline
		/// database; passing false skips those two checks. A handler that was never initialized
		/// throws instead of skipping.
		/// </summary>
		public void QueueOfflineModeSync(bool isSyncAfterSave = true)
		{
			if (PauseOfflineSync)
				return;

			if (isSyncAfterSave && !OfflineModeSyncAfterSave)
				return;

			if(isSyncAfterSave && !DoesOfflineDbExist())
				return;

			if (_operations == null)
			{
				throw new InvalidOperationException("OfflineMode disabled! (Debug: Initialize was not yet called)");
			}
			_offlineModeChecker?.QueueExecute();
		}
	}
}
