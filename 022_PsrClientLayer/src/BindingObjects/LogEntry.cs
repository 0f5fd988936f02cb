/*
 * Log line whose Time is captured once at construction as the current local time in long time
 * format, without a date.
 */
using System;

namespace PsrClientLayer.BindingObjects
{
    public class LogEntry
    {

        #region Construction

        public LogEntry(string text)
        {
            Text = text;
            Time = DateTime.Now.ToLongTimeString();
        }

        #endregion

        #region Public Properties

        public string Time { get; set; }

        public string Text { get; set; }
        #endregion
    }
}
