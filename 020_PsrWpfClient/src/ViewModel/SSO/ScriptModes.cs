/*
 * Script modes ordered simple, normal and extended.
 */
namespace PsrWpfClient.ViewModel.SSO
{
    public enum ScriptModes
    {
        ScriptModeSimple,
        ScriptModeNormal,
        ScriptModeExtended,
    }
}
