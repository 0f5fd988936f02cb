using System;

namespace PsrLicenseLib
{
    /// <summary>
    /// Parts of a <see cref="SystemInfoHash"/> that a hash is built from.
    /// </summary>
    [Flags]
    public enum SystemInfoHashTypes
    {
        None = 0,
        Id = 1,
        Devices = 2,
        Database = 4
    }
}
