using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionTransaction : JalrotorException
    {
        public JalrotorExceptionTransaction(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        public JalrotorExceptionTransaction(string message, JalrotorExceptionCode exceptionCode, Exception innerException) : base(message, exceptionCode, innerException) { }

        protected JalrotorExceptionTransaction(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
