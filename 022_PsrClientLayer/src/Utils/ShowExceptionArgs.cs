/*
 * Carries an exception to display; the connection-lost message shows unless switched off.
 */
namespace PsrClientLayer.Utils
{
    using System;

    public class ShowExceptionArgs
    {
        public Exception Exception;

        public bool ShowConnectionLostMessage = true;
    }
}
