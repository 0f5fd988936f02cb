using System;

namespace TelneNia.Model
{
    /// <summary>
    /// Bit flags selecting footer detail sections, which can be combined.
    /// </summary>
    [Flags]
    public enum DataFooterDetail
    {
        History = 0x01,
        Logbook = 0x02,
        Documents = 0x04,
        DocumentMeta = 0x08,
        Notification = 0x10,
        PasswordReset = 0x20,
    }
}
