using PsrClientLayer.Models;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// Shows the members of the current user's organisation unit.
    /// </summary>
    public class WidgetTeamViewModel : WidgetViewModelBase
    {
        public WidgetTeamViewModel(DashboardViewModel dashboardViewModel) : base(WidgetType.WidgetTeamViewModel)
        {
            Model = new WidgetTeamModel(new WidgetTeamSettings());
            AddTabDocumentOptions(dashboardViewModel);
        }

        public WidgetTeamModel Model { get; }

        public override void Initialize() => Model.Initialize();
    }
}
