/*
 * Notification kinds, with None as the zero default.
 */
using PsrClientLayer.Interfaces;

namespace PsrClientLayer.BindingObjects
{
    public enum NotificationType
    {
        None,
        Information,
        Warning,
        Question,
        Suggestion
    }
}
