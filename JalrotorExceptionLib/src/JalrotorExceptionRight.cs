using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionRight : JalrotorException
    {
        public JalrotorExceptionRight(string message) : base(message) { }

        public JalrotorExceptionRight(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionRight(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
