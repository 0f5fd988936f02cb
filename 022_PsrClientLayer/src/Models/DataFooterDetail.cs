/*
 * Bit flags selecting data footer details, one bit each from 0x01 to 0x2000, so History | Logbook
 * gives 0x03 and selects both.
 */
using System;

namespace PsrClientLayer.Models
{
    [Flags]
    public enum DataFooterDetail
    {
        History = 0x01,
        Logbook = 0x02,
        Documents = 0x04,
        DocumentMeta = 0x08,
        Notification = 0x10,
        PasswordReset = 0x20,
        CreatedOn = 0x40,
        CreatedByController = 0x80,
        CreatedAndLastModified = 0x100,
        DataFields = 0x200,
        Application = 0x400,
        ReportQueryConfig = 0x800,
        Role = 0x1000,
        UserGroup = 0x2000,
    }
}
