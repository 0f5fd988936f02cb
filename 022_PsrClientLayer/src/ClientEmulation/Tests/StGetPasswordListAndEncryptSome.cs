/*
 * Loads the password container list, drops placeholder entries, then opens a random few in a
 * PasswordPreviewModel and shows their password values.
 */
using System;
using System.Linq;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.ClientEmulation.Tests
{
	/// <summary>
	/// Stress Test: GetPasswordListAndEncryptSome
	/// </summary>
	internal class StGetPasswordListAndEncryptSome : IStressTestActions
	{
		private readonly HandlerSession _session;

		/// <summary>
		/// Does this action require to close the current connection?
		/// </summary>
		public bool DoCloseConnectionAfterExecute => false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="session">Session to use for this action</param>
		public StGetPasswordListAndEncryptSome(HandlerSession session)
		{
			_session = session;
		}

		/// <summary>
		/// Execute the action
		/// </summary>
		/// <param name="clientStatus">A statistical context to use during execution.</param>
		public void Execute(StressTestClientTaskItem clientStatus)
		{
			clientStatus.CurrentAction = StressTestActionResource.LoadingContainerList;

			var filter = new ContainerListFilter();
			var containers = _session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, filter);

			clientStatus.CurrentAction = StressTestActionResource.LoadingContainerList;

			// Iterates a copy so entries can be removed from containers inside the loop.
			foreach (var o in containers.ToList())
			{
				// Only entries with an empty Id and a null Name are dropped; null entries stay in
				// the list.
				if ((o != null) && (o.Id == Guid.Empty) && (o.Name == null))
				{
					containers.Remove(o);
				}
			}

			// Nothing is left to sample after filtering, so the action ends without error.
			if (containers.Count == 0)
			{
				return;
			}

			// A tenth of the list, clamped to 1..5: 37 gives 4, 3 gives 0 and is raised to 1, 80
			// gives 8 and is capped at 5.
			var takeCnt = (int)Math.Round(containers.Count * 0.1, 0);

			if (takeCnt < 1)
			{
				takeCnt = 1;
			}

			if (takeCnt > 5)
			{
				takeCnt = 5;
			}

			var rnd = new Random();

			// Random sort keys shuffle the list before Take; repeated keys keep their relative
			// order.
			foreach (var container in containers.OrderBy(s => rnd.Next(containers.Count)).Take(takeCnt))
			{
				clientStatus.CurrentAction = string.Format(StressTestActionResource.GettingPasswordValue, container.DataName());
				// A new preview model is created for each container and disposed at the end of the
				// same iteration.
				var jalrotorPasswordPreviewModel = new PasswordPreviewModel(_session.SessionId, true);

				clientStatus.CurrentAction = string.Format(StressTestActionResource.GettingPasswordValue, container.DataName());
				jalrotorPasswordPreviewModel.ChangeData(container);

				clientStatus.CurrentAction = string.Format(StressTestActionResource.GettingPasswordValue, container.DataName());
				jalrotorPasswordPreviewModel.ShowOrHidePasswordValues("StressTest");

				clientStatus.CurrentAction = string.Format(StressTestActionResource.GettingPasswordValue, container.DataName());
				jalrotorPasswordPreviewModel.Dispose();
			}
		}
	}
}
