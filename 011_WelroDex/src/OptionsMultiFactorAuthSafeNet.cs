/*
 * A UseSafeNet switch plus tunnel URL and admin credentials, held in plain, unvalidated
 * properties.
 */
namespace WelroDex
{
    public class OptionsMultiFactorAuthSafeNet
    {
        public bool UseSafeNet { get; set; }

        public string MultiFactorAuthSafeNetSamTunnelUrl { get; set; }

        public string MultiFactorAuthSafeNetSamAdmin { get; set; }

        public string MultiFactorAuthSafeNetSamAdminPass { get; set; }
    }
}
