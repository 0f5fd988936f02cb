using PsrClientLayer.Handler;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.ClientEmulation.Tests
{
	/// <summary>
	/// Stress Test: GetPasswordList
	/// </summary>
	internal class StGetPasswordList : IStressTestActions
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
		public StGetPasswordList(HandlerSession session)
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

			_session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, filter);
		}
	}
}
