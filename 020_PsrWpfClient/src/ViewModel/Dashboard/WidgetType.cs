/*
 * Dashboard widget kinds, each member named after the view model type it matches.
 */
namespace PsrWpfClient.ViewModel.Dashboard
{
    public enum WidgetType
    {
        WidgetContainerListViewModel,
        WidgetActivityViewModel,
        WidgetTagUsagesViewModel,
        UserProfileCardViewModel,
        WidgetTeamViewModel,
        WidgetOrganisationUnitViewModel,
        WidgetPasswordQualityViewModel,
        ObjectNotificationsViewModel,
    }
}
