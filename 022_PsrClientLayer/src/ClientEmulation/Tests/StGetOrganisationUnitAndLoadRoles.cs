using System;
using System.Linq;
using PsrClientLayer.Handler;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.ClientEmulation.Tests
{
	/// <summary>
	/// Stress Test: GetOrganisationUnitAndLoadRoles
	/// </summary>
	internal class StGetOrganisationUnitAndLoadRoles : IStressTestActions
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
		public StGetOrganisationUnitAndLoadRoles(HandlerSession session)
		{
			_session = session;
		}

		/// <summary>
		/// Execute the action
		/// </summary>
		/// <param name="clientStatus">A statistical context to use during execution.</param>
		public void Execute(StressTestClientTaskItem clientStatus)
		{
			clientStatus.CurrentAction = StressTestActionResource.LoadingOuList;

			var filter = new ListFilter();

			var ous = _session.OrganisationUnitHandler.GetOrganisationUnitList(filter);

			// Takes 10 percent of the units, at least 1 and at most 5: 23 units give 2, 200 give
			// 5.
			var takeCnt = (int)Math.Round(ous.Count * 0.1, 0);

			if (takeCnt < 1)
			{
				takeCnt = 1;
			}

			if (takeCnt > 5)
			{
				takeCnt = 5;
			}

			var rnd = new Random();

			//-> Load Roles for each
			foreach (var ou in ous.OrderBy(s => rnd.Next(ous.Count)).Take(takeCnt))
			{
				clientStatus.CurrentAction = string.Format(StressTestActionResource.GetRolesForUser, ou.DataName());
				_session.RoleHandler.GetUserRoles(ou.Id);
			}
		}
	}
}
