using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorSessionIsNullException : JalrotorException
    {
        public JalrotorSessionIsNullException() { }

        protected JalrotorSessionIsNullException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
