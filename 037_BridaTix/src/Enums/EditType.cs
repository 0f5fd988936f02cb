/*
 * Kind of editor used for a value, from plain strings and dates through passwords to IP ranges.
 */
namespace BridaTix.Enums
{
  public enum EditType
  {
    EditTypeString,
    EditTypeDateTime,
    EditTypeTime,
    EditTypeFilePath,
    EditTypeFolderPath,
    EditTypeBool,
    EditTypeInteger,
    EditTypeMemo,
    EditTypeDateSpan,
    EditTypeStringHistory,
    EditTypePassword,
    EditTypeIpRange
  }
}
