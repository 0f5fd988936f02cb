/*
 * Represents the requirement that answers PasswordHashAuthConfiguration. It carries a policy text
 * and two percentage values under the default display name "Change Password".
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class PasswordHashAuthConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "Change Password";
        [DataMember]
        public string PasswordPolicy { get; set; }
        /// <summary>
        /// This is a plain int with no range check here, so values outside 0 to 100 pass through
        /// unchanged.
        /// </summary>
        [DataMember]
        public int PasswordQualityLevel1Percentage { get; set; }
        [DataMember]
        public int PasswordQualityLevel2Percentage { get; set; }
    }
}
