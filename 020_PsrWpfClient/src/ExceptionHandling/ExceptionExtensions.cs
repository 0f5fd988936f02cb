using System;
using PsrClientLayer.Utils;

namespace PsrWpfClient.ExceptionHandling
{
    /// <summary>
    /// The ExceptionNotificationHelper calls in the form exception.ShowMessage().
    /// </summary>
    public static class ExceptionExtensions
    {
        public static void ShowMessage(this Exception exception, bool showConnectionLostMessage = true)
        {
            ExceptionNotificationHelper.ShowMessage(exception, showConnectionLostMessage);
        }

        public static bool IsExceptionConnectionDownException(this Exception exception)
        {
            return ProgressbarHelper.IsExceptionConnectionDownException(exception);
        }
    }
}
