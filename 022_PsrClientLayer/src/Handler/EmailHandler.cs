/*
 * Forwards SMTP status checks and message sending to the connection's email operations. It also
 * offers a static, connection-free check of email address syntax.
 */
using System;
using System.Net.Mail;
using PsrServiceClientLayer.Service;

namespace PsrClientLayer.Handler
{
    internal class EmailHandler : HandlerBase
    {
        #region Constructor

        public EmailHandler(SessionId sessionId, Connection connection)
            : base(sessionId, connection)
        {

        }
        #endregion

        #region public Methods

        public bool IsSmtpConfigured()
        {
            return Connection.EmailOperations.IsSmtpConfigured();
        }

        public void SendEmailMessage(string subject, string bodyText, bool isBodyHtml, params string[] attachements)
        {
            Connection.EmailOperations.SendEmailMessage(subject, bodyText, isBodyHtml, attachements);
        }

        public static bool IsValidEmailAddress(string email)
        {
            if (String.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            try
            {
                var mail = new MailAddress(email);
                return mail.Address == email;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }

}
