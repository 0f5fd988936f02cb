/*
 * Defines eight exception types that derive directly from System.Exception, so callers can tell
 * these failure cases apart by catch clause instead of by parsing message text. None adds state of
 * its own, and each offers a public message constructor plus a serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace PsrLicenseAccessLayer.Exceptions
{
  /// <summary>
  /// The Serializable attribute, together with the protected constructor below, lets the exception
  /// be serialized and rebuilt, for example when it crosses a remoting or AppDomain boundary.
  /// </summary>
  [Serializable]
  public class LicExceptionNameOrIdentity : System.Exception
  {
    /// <summary>
    /// The formatter invokes this during deserialization, and the base constructor restores the
    /// message, stack trace and inner exception; the class declares no fields, so nothing else
    /// needs restoring.
    /// </summary>
    protected LicExceptionNameOrIdentity(SerializationInfo info, StreamingContext context) : base(info, context) { }
    /// <summary>
    /// This is the only constructor for normal use, so a message is required and no inner exception
    /// can be attached.
    /// </summary>
    public LicExceptionNameOrIdentity(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionNoPackage : System.Exception
  {
    protected LicExceptionNoPackage(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionNoPackage(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionNoCustomer : System.Exception
  {
    protected LicExceptionNoCustomer(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionNoCustomer(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionDuplicate : System.Exception
  {
    protected LicExceptionDuplicate(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionDuplicate(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionParent : System.Exception
  {
    protected LicExceptionParent(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionParent(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionCount : System.Exception
  {
    protected LicExceptionCount(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionCount(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionServerCount : System.Exception
  {
    protected LicExceptionServerCount(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionServerCount(string message) : base(message) { }
  }

  [Serializable]
  public class LicExceptionPackage : System.Exception
  {
    protected LicExceptionPackage(SerializationInfo info, StreamingContext context) : base(info, context) { }
    public LicExceptionPackage(string message) : base(message) { }
  }
}
