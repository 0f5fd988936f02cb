using System;
using System.Collections.Generic;
using QuaveVia.AdditionalObjects;

namespace PsrClientLib
{
    /// <summary>
    /// Class that implements the event arguments used for canceling an event.  
    /// </summary>
    public class CancelEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the bool value indicating whether the event should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Class that defines the event arguments used for handling a progress exception event.
    /// </summary>
    public class ProgressExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="ProgressTokenErrorArgs"/> instance associated with the progress exception.
        /// </summary>
        public ProgressTokenErrorArgs TokenErrorArgs { get; }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public ProgressExceptionEventArgs(ProgressTokenErrorArgs tokenErrorArgs) =>     
            TokenErrorArgs = tokenErrorArgs;

    }

    /// <summary>
    /// Class that defines event arguments related to a task for progress events.
    /// </summary>
    public class ProgressTaskEventArgs : EventArgs
    {
        /// <summary>
        /// The token arguments for the progress event.
        /// </summary>
        public ProgressTokenArgs TokenArgs { get; }

        /// <summary>
        /// A list of progress token error arguments that indicate error messages, codes, severity, error thrown and the source of the errors.
        /// </summary>
        public List<ProgressTokenErrorArgs> Errors;

        /// <summary>
        /// The parameterized contructor.
        /// </summary>
        public ProgressTaskEventArgs(ProgressTokenArgs tokenArgs)
        {
            // A null token is rejected here, so a handler can read TokenArgs without checking it
            // for null. The ArgumentNullException names the parameter, which shows the caller
            // which argument was missing.
            if (tokenArgs is null)
                throw new ArgumentNullException(nameof(tokenArgs));

            // TokenArgs has only a getter, so this constructor is the one place it is assigned,
            // and it cannot be swapped out later. The instance is stored as passed, so a handler
            // sees the same object the raiser supplied.
            TokenArgs = tokenArgs;
        }
    }

}
