using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorException : Exception
    {
        public JalrotorExceptionCode ExceptionCode { get; set; }

        public string AdditionalInfo { get; set; }

        protected JalrotorException() { }

        public JalrotorException(string message) : base(message) { }

        public JalrotorException(string message, Exception innerException) : base(message, innerException) { }

        public JalrotorException(string message, JalrotorExceptionCode exceptionCode) : base(message)
        {
            ExceptionCode = exceptionCode;
        }

        public JalrotorException(string message, JalrotorExceptionCode exceptionCode, Exception innerException) : base(message, innerException)
        {
            ExceptionCode = exceptionCode;
        }

        protected JalrotorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ExceptionCode = (JalrotorExceptionCode)info.GetInt32(nameof(ExceptionCode));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ExceptionCode), (int)ExceptionCode);
        }
    }
}
