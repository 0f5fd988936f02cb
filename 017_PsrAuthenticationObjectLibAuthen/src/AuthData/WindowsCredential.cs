/*
 * Represents the credential for AuthTypes.WindowsAuth. It adds no members and always starts with
 * an empty field collection.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class WindowsCredential : AuthCredential
    {
        public WindowsCredential() : base(null)
        {
        }

        public override AuthTypes AuthType => AuthTypes.WindowsAuth;
    }
}
