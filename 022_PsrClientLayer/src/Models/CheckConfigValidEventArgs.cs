/*
 * Event payload carrying a single flag that tells handlers whether a configuration passed its
 * validity check.
 */
using System;

namespace PsrClientLayer.Models
{
    public class CheckConfigValidEventArgs : EventArgs
    {
        public CheckConfigValidEventArgs(bool isValid)
        {
            IsConfigValid = isValid;
        }

        public bool IsConfigValid { get; set; }
    }
}
