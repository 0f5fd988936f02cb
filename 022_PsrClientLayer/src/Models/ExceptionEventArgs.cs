using System;

namespace PsrClientLayer.Models
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception caughtException)
        {
            CaughtException = caughtException;
        }

        public Exception CaughtException { get; }
    }
}
