using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionConnectionBlockedByDatabaseFirewall : JalrotorException
    {
        public JalrotorExceptionConnectionBlockedByDatabaseFirewall(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionConnectionBlockedByDatabaseFirewall(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
