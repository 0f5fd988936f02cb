using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionSessionTimeout : JalrotorException
    {
        public JalrotorExceptionSessionTimeout(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionSessionTimeout(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
