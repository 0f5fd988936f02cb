/*
 * Represents the credential for AuthTypes.Radius. It adds no members, so only the base field
 * collection travels with it.
 */
using System.Runtime.Serialization;
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class RadiusTokenCredential : AuthCredential
    {
        public override AuthTypes AuthType => AuthTypes.Radius;
        public RadiusTokenCredential() : base(null)
        {
        }
    }
}
