using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionNull : JalrotorException
    {
        public JalrotorExceptionNull(string message) : base(message) { }

        public JalrotorExceptionNull(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionNull(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
