/*
 * Widget activity kinds: event, user, time, current-user comparison and logbook.
 */
namespace PsrClientLayer.Models
{
    public enum WidgetActivityType
    {
        WidgetActivityTypeEvent,
        WidgetActivityTypeUser,
        WidgetActivityTypeTime,
        WidgetActivityTypeCurrentUserCompare,
        WidgetActivityTypeLogbook
    }
}
