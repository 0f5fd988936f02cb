/*
 * Declares eight more exception types in the same namespace, each a direct System.Exception
 * subclass with no fields, a public message constructor and a protected serialization constructor.
 * They share no base type beyond Exception, so a handler that wants to treat them alike must catch
 * each type or catch Exception itself.
 */
using System;
using System.Runtime.Serialization;

namespace PsrLicenseAccessLayer.Exceptions
{
  [Serializable]
  public class LicExceptionNoLoginCredentials : System.Exception
  {
    /// <summary>
    /// This follows the pattern of every type here: the runtime calls it when deserializing, and
    /// the base class restores the message and stack trace.
    /// </summary>
    protected LicExceptionNoLoginCredentials(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionNoLoginCredentials(string message) : base(message) { }
  }

	[Serializable]
	public class LicExceptionNoPassword : System.Exception
	{
		protected LicExceptionNoPassword(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public LicExceptionNoPassword(string message) : base(message) { }
	}

  [Serializable]
  public class LicExceptionNoFenrano : System.Exception
	{
    protected LicExceptionNoFenrano(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionNoFenrano(string message) : base(message) { }
  }
  
  [Serializable]
  public class LicExceptionNoRight : System.Exception
  {
    protected LicExceptionNoRight(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionNoRight(string message) : base(message) { }
  }
  
  [Serializable]
  public class LicExceptionCantActivate : System.Exception
  {
    /// <summary>
    /// There is no parameterless or inner-exception overload, so throwing code must supply message
    /// text and cannot wrap an underlying error.
    /// </summary>
    protected LicExceptionCantActivate(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionCantActivate(string message) : base(message) { }
  }
  
  [Serializable]
  public class LicExceptionCantDeactivate : System.Exception
  {
    protected LicExceptionCantDeactivate(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionCantDeactivate(string message) : base(message) { }
  }
  
  [Serializable]
	public class LicExceptionLoginLock : System.Exception
	{
    protected LicExceptionLoginLock(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionLoginLock(string message) : base(message) { }
	}

	[Serializable]
	public class LicExceptionOfflineNotAllowed : System.Exception
	{
		/// <summary>
		/// Because it is protected, only deserialization and derived types can reach it; other code
		/// creates the exception through the public constructor below.
		/// </summary>
		protected LicExceptionOfflineNotAllowed(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public LicExceptionOfflineNotAllowed(string message) : base(message) { }
	}
}
