/*
 * Checks the SMTP setup and sends mail through the shared Connection, loading attachment files
 * from local disk into memory before making a single service call.
 */
using System.Collections.Generic;
using System.IO;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
  public class EmailOperations
  {
    private readonly Connection _connection;

    public EmailOperations(Connection connection)
    {
      _connection = connection;
    }

    public bool IsSmtpConfigured()
    {
      return _connection.PsrServiceOperation(service => service.IsSmtpConfigured());
    }

    public void SendEmailMessage(string subject, string bodyText, bool isBodyHtml, params string[] attachements)
    {
      var att = new List<KeyValuePair<string, byte[]>>();
      // All files are read before sending, so a missing path throws FileNotFoundException and
      // nothing is sent. With no attachments the list stays empty, and each key is the path
      // exactly as passed.
      foreach (var attachement in attachements)
      {
        if (!File.Exists(attachement))
        {
          throw new FileNotFoundException("File not found!", attachement);
        }

        var data = File.ReadAllBytes(attachement);

        att.Add(new KeyValuePair<string, byte[]>(attachement, data));
      }

      _connection.PsrServiceOperation(service => service.SendEmailMessage(subject, bodyText, isBodyHtml, att));
    }
  }
}
