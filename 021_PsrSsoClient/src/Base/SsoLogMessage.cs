/*
 * Records one log message with its database name, stamped by the constructor with the local
 * creation time; the values are set only in the constructor.
 */
using PsrClientLayer.Base;
using System;

namespace PsrSsoClient.Base
{
    public class SsoLogMessage : PsrBindableBase
    {
        public SsoLogMessage(string message, string databaseName)
        {
            DateTime = DateTime.Now;
            Message = message;
            DatabaseName = databaseName;
        }

        public DateTime DateTime { get; private set; }

        public String Message { get; private set; }

        public String DatabaseName { get; private set; }
    }
}
