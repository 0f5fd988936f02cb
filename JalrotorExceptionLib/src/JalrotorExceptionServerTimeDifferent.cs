using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionServerTimeDifferent : JalrotorException
    {
        public JalrotorExceptionServerTimeDifferent(string message, JalrotorExceptionCode exceptionCode, TimeSpan serverTimeDifference) : base(message, exceptionCode)
        {
            ServerTimeDifference = serverTimeDifference;
        }

        protected JalrotorExceptionServerTimeDifferent(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ServerTimeDifference = (TimeSpan)info.GetValue(nameof(ServerTimeDifference), typeof(TimeSpan));
        }

        public TimeSpan ServerTimeDifference { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ServerTimeDifference), ServerTimeDifference);
        }
    }
}
