using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorSealReleaseExpiredException : JalrotorException
    {
        public JalrotorSealReleaseExpiredException(string message) : base(message) { }

        protected JalrotorSealReleaseExpiredException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public Guid SealId { get; set; }

        public bool IsMultiBreakAllowed { get; set; }
    }
}
