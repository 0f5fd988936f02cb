using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionRemoteConnectionInMigrationMode : JalrotorException
    {
        public JalrotorExceptionRemoteConnectionInMigrationMode(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionRemoteConnectionInMigrationMode(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
