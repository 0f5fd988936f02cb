using System;
using System.Threading;
using PsrClientLayer.Handler;

namespace PsrClientLayer.ClientEmulation
{
	/// <summary>
	/// Stress Test: ConnectionTest. Checks the server status, stays connected for a random part of the
	/// pause and then has the connection closed, so the next run logs in again.
	/// </summary>
	internal class StressTestConnectionTestActions : IStressTestActions
	{
		private readonly HandlerSession _session;
		private readonly TimeSpan _sleepTimeBetweenActions;
		private readonly Random _rnd;

		public bool DoCloseConnectionAfterExecute => true;

		public StressTestConnectionTestActions(HandlerSession session, TimeSpan sleepTimeBetweenActions, Random rnd)
		{
			_session = session;
			_sleepTimeBetweenActions = sleepTimeBetweenActions;
			_rnd = rnd;
		}

		public void Execute(StressTestClientTaskItem clientStatus)
		{
			_session.Connection.HealthStatusChecker.CheckServerStatus();
			Thread.Sleep(_rnd.Next((int)_sleepTimeBetweenActions.TotalMilliseconds));
		}
	}
}
