using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class ConnectionNotSecuredException : JalrotorException
    {
        public ConnectionNotSecuredException(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected ConnectionNotSecuredException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
