/*
 * Settings held in plain, unvalidated properties: a UseRsaSecurId switch, a command tunnel URL
 * with its user and password, and an admin user with password.
 */
namespace WelroDex
{
    public class OptionsMultiFactorAuthRsa
    {
        public bool UseRsaSecurId { get; set; }

        public string MultiFactorAuthRsaCmdTunnelUrl { get; set; }

        public string MultiFactorAuthRsaCmdTunnelUser { get; set; }

        public string MultiFactorAuthRsaCmdTunnelPass { get; set; }

        public string MultiFactorAuthRsaAuthManAdminUser { get; set; }

        public string MultiFactorAuthRsaAuthManAdminUserPass { get; set; }
    }
}
