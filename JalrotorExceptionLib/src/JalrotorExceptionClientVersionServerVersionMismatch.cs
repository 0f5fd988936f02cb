using System;
using System.Runtime.Serialization;

namespace JalrotorExceptionLib
{
    /// <summary>
    /// The exception code names the text; the versions fill its placeholders.
    /// </summary>
    [Serializable]
    public class JalrotorExceptionClientVersionServerVersionMismatch : JalrotorException
    {
        public JalrotorExceptionClientVersionServerVersionMismatch(string message, JalrotorExceptionCode exceptionCode) : base(message, exceptionCode) { }

        protected JalrotorExceptionClientVersionServerVersionMismatch(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ClientFileVersion = info.GetString(nameof(ClientFileVersion));
            MinimumAllowedClientFileVersion = info.GetString(nameof(MinimumAllowedClientFileVersion));
            ServerFileVersion = info.GetString(nameof(ServerFileVersion));
        }

        public string ClientFileVersion { get; set; }

        public string MinimumAllowedClientFileVersion { get; set; }

        public string ServerFileVersion { get; set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(ClientFileVersion), ClientFileVersion);
            info.AddValue(nameof(MinimumAllowedClientFileVersion), MinimumAllowedClientFileVersion);
            info.AddValue(nameof(ServerFileVersion), ServerFileVersion);
        }
    }
}
