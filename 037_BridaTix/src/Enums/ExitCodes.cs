/*
 * Exit reasons; values are not contiguous, with setting change and error at 16 and 32.
 */
namespace BridaTix.Enums
{
  public enum ExitCodes
  {
    ExitCodeNone = 0,
    ExitCodeTray = 1,
    ExitCodeRibbonBackstage = 2,
    ExitCodeOfflineModeChanged = 3,
    ExitCodeSettingChanged = 16,
    ExitCodeError = 32,
  }
}
