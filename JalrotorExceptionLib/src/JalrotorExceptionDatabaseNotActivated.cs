using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    [Serializable]
    public class JalrotorExceptionDatabaseNotActivated : JalrotorException
    {
        public JalrotorExceptionDatabaseNotActivated(string message, JalrotorExceptionCode exceptionCode, string databaseName) : base(message, exceptionCode)
        {
            DatabaseName = databaseName;
        }

        protected JalrotorExceptionDatabaseNotActivated(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            DatabaseName = info.GetString(nameof(DatabaseName));
        }

        public string DatabaseName { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(DatabaseName), DatabaseName);
        }
    }
}
