using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionLicensing : JalrotorException
    {
        public JalrotorExceptionLicensing(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionLicensing(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
