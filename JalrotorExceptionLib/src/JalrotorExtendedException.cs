using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExtendedException : Exception
    {
        public JalrotorExtendedException(string message) : base(message) { }

        public JalrotorExtendedException(string message, Exception innerException) : base(message, innerException) { }

        protected JalrotorExtendedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
