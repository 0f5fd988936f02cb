/*
 * Severity shown by a text panel: info, warning or error.
 */
namespace BridaTix.Enums
{
  public enum TextPanelType
  {
    PanelTypeInfo,
    PanelTypeWarning,
    PanelTypeError
  }
}
