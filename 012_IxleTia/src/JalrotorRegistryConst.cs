/*
 * Holds one constant registry sub-key path, relative to a root key.
 */
namespace IxleTia {
    public static class JalrotorRegistryConst {
        public const string Psr8RegistryPath = @"SOFTWARE\FENRANO\Password Safe and Repository 8";
    }
}
