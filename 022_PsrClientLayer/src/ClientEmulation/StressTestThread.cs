using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorThreadingLib;
using PsrClientLayer.ClientEmulation.Tests;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrKeyLib;
using PrisaRio;
using AlleLio.Language;
using PsrServiceHelperLib;

namespace PsrClientLayer.ClientEmulation
{
	/// <summary>
	/// Class which executes a client run and loads contatiners continuously
	/// </summary>
	public class StressTestThread : IDisposable
	{
		public StressTestClientTaskItem ClientStatus { get; }

		private readonly StressTestOptions.ClientOption _option;
		private readonly Random _rnd;

		private TimedExecuteThread _workThread;

		/// <summary>
		/// Key helpers are shared by every client thread and keyed by user name, so clients logging
		/// in as the same user reuse one user hash instead of recomputing it.
		/// </summary>
		private static readonly Dictionary<string, PsrKeyHelper> Keyhelper = new Dictionary<string, PsrKeyHelper>();

		private HandlerSession _session;

		/// <summary>
		/// Guards creation of entries in Keyhelper; the look-up and add must happen under one lock
		/// so two threads for the same user never both add.
		/// </summary>
		private static readonly object InitUserHashLockToken = new object();

		/// <summary>
		/// Constructor which takes a ClientOption
		/// </summary>
		/// <param name="rnd">Random generator to use</param>
		/// <param name="option">The old option</param>
		/// <param name="clientStatus">The client status to update</param>
		public StressTestThread(Random rnd, StressTestOptions.ClientOption option, StressTestClientTaskItem clientStatus)
		{
			_rnd = rnd;
			_option = option;
			ClientStatus = clientStatus;
			ClientStatus.CurrentAction = StressTestThreadResource.WaitingForStart;
		}

		/// <summary>
		/// Closes the connection to the server
		/// </summary>
		private void CloseConnection()
		{
			ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Disconnecting, _option.HostIp);

			if (_session != null)
			{
				HandlerManager.CloseSession(_session.SessionId);
			}

			_session = null;
		}

		/// <summary>
		/// Initialize the user key
		/// </summary>
		/// <param name="loginModel">Logon model</param>
		/// <param name="password">User password</param>
		private void InitializeCurrentUserKey(LoginModel loginModel, string password)
		{
			PsrKeyHelper psrKeyHelper;

			lock (InitUserHashLockToken)
			{
				// The entry must already exist here: InitializeKeyHelper runs earlier in
				// OpenConnection, otherwise the indexer throws KeyNotFoundException.
				psrKeyHelper = Keyhelper[_option.UserName];
			}

			loginModel.InitializeUserKeyCallback(psrKeyHelper.GetUserKey);
		}

		/// <summary>
		/// Initialize the key helper
		/// </summary>
		/// <param name="loginModel">Logon model</param>
		/// <param name="password">User password</param>
		private void InitializeKeyHelper(LoginModel loginModel, string password)
		{
			var passwordAsBytes = JalrotorStringLib.JalrotorStringFunc.GetBytes(password);

			var newUser = true;

			PsrKeyHelper psrKeyHelper;

			lock (InitUserHashLockToken)
			{
				// Only the first client for a user name computes the hash from password and salt;
				// later clients take the existing helper.
				if (!Keyhelper.ContainsKey(_option.UserName))
				{
					psrKeyHelper = new PsrKeyHelper();
					Keyhelper.Add(_option.UserName, psrKeyHelper);
					psrKeyHelper.InitializeUserHashForE2EUser(passwordAsBytes, loginModel.GetUserSalt(loginModel.UserName));
				}
				else
				{
					newUser = false;
					psrKeyHelper = Keyhelper[_option.UserName];
				}
			}

			// The hash callback is only registered for the helper created by this call; signed
			// hash and server public key callbacks are always registered.
			if (newUser)
			{
				loginModel.InitializeHashCallback(psrKeyHelper.GetUserHash);
			}
			loginModel.InitializeSignedHashCallback(psrKeyHelper.GetUserHashSigned);
			loginModel.InitializeServerPublicKeyCallback(psrKeyHelper.GetServerPublicKey);
		}

		/// <summary>
		/// Opens the connection to the server
		/// </summary>
		private void OpenConnection(CancelationToken cancelationToken)
		{
			var sessionId = new SessionId(Guid.NewGuid().ToString());
			var settings = new ClientSettings();
			// A fresh GUID per connection keeps each simulated client in its own session; the
			// callbacks passed are no-ops.
			CurrentSession.CreateSession(sessionId, ApplicationType.Wpf, settings, () => { return; }, () => { return new ClientSettings(); });

			if (cancelationToken.DoCancel)
			{
				return;
			}

			ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Connecting, _option.HostIp, _option.UserName);

			// Certificate chain and server certificate checks are turned off for the load test
			// connection.
			var loginModel = new LoginModel(sessionId, null)
			{
				UserName = _option.UserName,
				SelectedDatabaseProfile = new DatabaseProfileSettings
				{
					DatabaseName = _option.DatabaseName,
					DoCheckServerCertificateChain = false,
					HostIp = _option.HostIp,
					ServerCertificateCheckMode = ClientSideCertificateValidation.Modes.None
				}
			};

			// Every step below checks for cancellation so a stopped client leaves promptly; any
			// early return leaves _session null, which the caller treats as a failed connection.
			using (loginModel)
			{
				if (cancelationToken.DoCancel)
				{
					return;
				}

				if (loginModel.PrepareLogin(sessionId, "StressTestClient", certificateData => false) == false)
				{
					return;
				}

				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.CalculatingUserHash, _option.UserName);

				InitializeKeyHelper(loginModel, _option.UserPassword);

				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Connecting, _option.HostIp, _option.UserName);

				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Connecting, _option.HostIp, _option.UserName);

				// The login order is prepare, user hash, session, user key, finalize; the user key
				// callback is set only after InitializeSession.
				loginModel.InitializeSession(sessionId, true);

				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.CalculatingUserKey, _option.UserName);

				InitializeCurrentUserKey(loginModel, _option.UserPassword);

				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Connecting, _option.HostIp, _option.UserName);

				loginModel.LoginFinalize(sessionId);

				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Connecting, _option.HostIp, _option.UserName);

				_session = HandlerManager.GetSession(sessionId);
			}
		}

		/// <summary>
		/// WorkThread which does all the work
		/// </summary>
		/// <param name="lastExecutionTime">The last execution time of this thread</param>
		/// <param name="cancelationToken">Token which determines if this thread is aborted</param>
		/// <param name="passedThroughDataObject">Object passed on start of this thread. Not required here since we already know all we need to know here.</param>
		/// <param name="isManuallyQueued">Was this thread manually queued?</param>
		private void WorkThread(DateTime lastExecutionTime, CancelationToken cancelationToken, object passedThroughDataObject, bool isManuallyQueued)
		{
			// Called by TimedExecuteThread; runs one full client pass and then waits out the
			// randomized pause before returning.
			ClientStatus.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

			var startTime = DateTime.Now;

			//Work
			try
			{
				// Keeps the per-client log at 500 entries so a long run does not grow it without
				// bound.
				ClientStatus.TruncateLogs(500);

				WorkThread(cancelationToken);

				ClientStatus.RunCount++;
			}
			catch (Exception e)
			{
				PsrTrace.ReportMessage(_option.DatabaseName, null, e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);

				ClientStatus.HasErrors = true;

				// After a failed pass the thread backs off for four times the configured pause,
				// e.g. 2 s becomes 8 s.
				System.Threading.Thread.Sleep((int)_option.SleepTimeBetweenActions.TotalMilliseconds * 4);
			}

			//Calculate Sleeping time
			var endTime = CalculateEndTime(startTime, _option.SleepTimeBetweenActions, _rnd);

			//Let thread sleep now to lower server load
			while (endTime > DateTime.Now)
			{
				//End this thread as we were told to
				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.WaitingForNextRun, Math.Round((endTime - DateTime.Now).TotalSeconds, 1).ToString("0.0", System.Globalization.CultureInfo.CurrentUICulture));
				System.Threading.Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// WorkThread which does all the work
		/// </summary>
		/// <param name="cancelationToken">Token which determines if this thread is aborted</param>
		private void WorkThread(CancelationToken cancelationToken)
		{
			ClientStatus.HasErrors = false;

			//Start Session, if required
			if (_session == null)
			{
				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.Connecting, _option.HostIp, _option.UserName);
				OpenConnection(cancelationToken);

				if (cancelationToken.DoCancel)
				{
					return;
				}

				if (_session == null)
				{
					throw new InvalidOperationException("Could not establish connection");
				}
			}

			var workList = new List<IStressTestActions>();

			// Builds one action per flag set in PossibleActions; a flag value without a case here
			// throws.
			foreach (StressTestTypes type in Enum.GetValues(typeof(StressTestTypes)))
			{
				if (!_option.PossibleActions.HasFlag(type))
				{
					continue;
				}

				switch (type)
				{
					case StressTestTypes.GetOrganisationUnitAndLoadSomeRoles:
						workList.Add(new StGetOrganisationUnitAndLoadRoles(_session));
						break;
					case StressTestTypes.GetOrganisationUnitListAndLoadSomeOu:
						workList.Add(new StGetOrganisationUnitListAndLoadSomeOu(_session));
						break;
					case StressTestTypes.LoadPasswordList:
						workList.Add(new StGetPasswordList(_session));
						break;
					case StressTestTypes.LoadPasswordListFilter:
						workList.Add(new StLoadPasswordListFilter(_session));
						break;
					case StressTestTypes.ConnectionTest:
						workList.Add(new StressTestConnectionTestActions(_session, _option.SleepTimeBetweenActions, _rnd));
						break;
					case StressTestTypes.GetPasswordListAndEncryptSome:
						workList.Add(new StGetPasswordListAndEncryptSome(_session));
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			//Order Jobs randomly
			workList = workList.OrderBy(x => _rnd.Next(workList.Count + 1)).ToList();

			var doCloseConnectionAtEnd = false;

			foreach (var work in workList)
			{
				//End this thread as we were told to
				if (cancelationToken.DoCancel)
				{
					return;
				}

				ClientStatus.CurrentAction = string.Format(StressTestThreadResource.ExecutingTask, work.GetType().Name);

				// A failing action marks the client outdated and backs off, but the remaining
				// actions still run.
				try
				{
					work.Execute(ClientStatus);
				}
				catch (Exception ex)
				{
					ClientStatus.IsOutdated = true;
					ClientStatus.OutdatedText = ex.Message;

					PsrTrace.ReportMessage(_option.DatabaseName, null, ex, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);

					System.Threading.Thread.Sleep((int)_option.SleepTimeBetweenActions.TotalMilliseconds * 4);
				}

				if (work.DoCloseConnectionAfterExecute)
				{
					doCloseConnectionAtEnd = true;
				}
			}

			// The connection is closed once after all actions, if any action asked for it, so the
			// next pass logs in again.
			if (doCloseConnectionAtEnd)
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Calculates the EndTime of an Action
		/// </summary>
		/// <param name="startTime">StartTime of the action</param>
		/// <param name="sleepTimeBetweenActions">The sleep time beween actions</param>
		/// <param name="rnd">Random generator</param>
		/// <returns>The calculated end time</returns>
		public static DateTime CalculateEndTime(DateTime startTime, TimeSpan sleepTimeBetweenActions, Random rnd)
		{
			//Calculate Sleeping time
			var sleeptime = (int)Math.Round(sleepTimeBetweenActions.TotalMilliseconds * 0.85, 0);
			var sleepmax = (int)Math.Round(sleepTimeBetweenActions.TotalMilliseconds * 1.15, 0);
			var timeToSleep = rnd.Next(sleeptime, sleepmax);

			var endTime = startTime.AddMilliseconds(timeToSleep);

			// If the pass took longer than the pause, pauses above 2 s still wait 2 s more;
			// shorter pauses return an end time in the past, so no waiting.
			if ((endTime < DateTime.Now) && (sleepTimeBetweenActions.TotalSeconds > 2))
			{
				endTime = DateTime.Now.AddSeconds(2);
			}

			return endTime;
		}

		/// <summary>
		/// Disposes the Thread
		/// </summary>
		public void Dispose()
		{
			// Stop first so no pass is running while the session is closed.
			Stop();
			CloseConnection();
		}

		/// <summary>
		/// Starts the work thread
		/// </summary>
		public void Start()
		{
			// Starting again replaces a running thread instead of running two.
			if (_workThread != null)
			{
				Stop();
			}
			_workThread = new TimedExecuteThread("ClientThread", _option.DatabaseName, TimeSpan.FromSeconds(1), WorkThread, PsrTraceCategories.Client);
			// Each client starts after a random delay within StartupTimeSpan so logins are spread
			// out instead of hitting the server at once.
			_workThread.Start(TimeSpan.FromMilliseconds(_rnd.Next((int)_option.StartupTimeSpan.TotalMilliseconds)), null);
		}

		/// <summary>
		/// Stops the work thread
		/// </summary>
		public void Stop()
		{
			// The field is cleared before stopping so a second Stop call finds null and returns.
			var wt = _workThread;
			_workThread = null;

			if (wt == null)
			{
				return;
			}

			// Waits for the running thread to finish before it is disposed.
			wt.Stop(3);
			wt.Dispose();
		}
	}
}
