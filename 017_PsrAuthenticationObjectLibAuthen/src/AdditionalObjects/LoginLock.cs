/*
 * Plain data holder pairing a login attempt counter with a UTC lock expiry time.
 */
using System;

namespace PsrAuthenticationObjectLib.Authentication.AdditionalObjects
{
    public class LoginLock
    {
        public int LoginTry { get; set; }
        public DateTime LockedUntilUtc { get; set; }
    }
}
