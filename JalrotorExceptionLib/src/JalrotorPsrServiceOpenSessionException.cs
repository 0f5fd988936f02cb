using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorPsrServiceOpenSessionException : JalrotorException
    {
        public JalrotorPsrServiceOpenSessionException() { }

        protected JalrotorPsrServiceOpenSessionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
