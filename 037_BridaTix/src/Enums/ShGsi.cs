namespace BridaTix.Enums
{
  using System;

  /// <summary>
  /// Flags for requesting shell stock icon data; several members are 0, so they add nothing when
  /// combined.
  /// </summary>
  [Flags]
  public enum ShGsi : uint
  {
    /// <summary>Get icon location.</summary>
    ShGsiIconLocation = 0x000000,

    /// <summary>Get HICON.</summary>
    ShGsiIcon = 0x000100,

    /// <summary>Get SysImageListIndex.</summary>
    ShGsiSysIconindex = 0x004000,

    /// <summary>Put a link overlay on icon.</summary>
    ShGsiLinkOverlay = 0x008000,

    /// <summary>Show icon in selected state.</summary>
    ShGsiSelected = 0x010000,

    /// <summary>Get large icon.</summary>
    ShGsiLargeIcon = 0x000000,

    /// <summary>Get small icon.</summary>
    ShGsiSmallIcon = 0x000001,

    /// <summary>Get shell size icon.</summary>
    ShGsiShellIconSize = 0x000004,
  }
}
