/*
 * Settings for opening a license connection: host and port, login name and password bytes,
 * optional proxy, and a database name.
 */
using System;
using System.ServiceModel;
using PsrServiceHelperLib;


namespace PsrLicenseAccessLayer
{
  public class LicConnectionArgs : EventArgs
  {
    public string LicenseHostAdress { get; set; }
    public int LicenseHostPort { get; set; }
    public string LoginIdentity { get; set; }
    public byte[] LoginPassword { get; set; }
    public ProxyArgs Proxy { get; set; }
    public string DatabaseName { get; set; }
  }
}
