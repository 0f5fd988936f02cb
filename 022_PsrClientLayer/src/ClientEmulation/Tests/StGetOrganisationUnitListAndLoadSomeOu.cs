using System;
using System.Linq;
using PsrClientLayer.Handler;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.ClientEmulation.Tests
{
	/// <summary>
	/// Stress Test: GetOrganisationUnitListAndLoadSomeOu
	/// </summary>
	internal class StGetOrganisationUnitListAndLoadSomeOu : IStressTestActions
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
		public StGetOrganisationUnitListAndLoadSomeOu(HandlerSession session)
		{
			_session = session;
		}

		/// <summary>
		/// Execute the action
		/// </summary>
		/// <param name="clientStatus">A statistical context to use during execution.</param>
		public void Execute(StressTestClientTaskItem clientStatus)
		{
			clientStatus.CurrentAction = StressTestActionResource.LoadingOuStructure;

			var filter = new ListFilter();
			var ous = _session.OrganisationUnitHandler.GetOrganisationUnitStructure(filter).ToList();

			// Same sample size as the role test: 10 percent, clamped to 1 to 5.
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

			foreach (var ou in ous.OrderBy(s => rnd.Next(ous.Count)).Take(takeCnt))
			{
				clientStatus.CurrentAction = string.Format(StressTestActionResource.GetOrganisationUnit, ou.OrganisationUnit.DataName());
			}
		}
	}
}
