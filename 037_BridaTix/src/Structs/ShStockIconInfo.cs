/*
 * Sequential, Unicode-marshalled struct for stock icon data, with szPath marshalled inline as a
 * fixed buffer of 260 characters.
 */
using System;
using System.Runtime.InteropServices;

namespace BridaTix.Structs
{
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
  public struct ShStockIconInfo
  {
    public uint cbSize;
    public IntPtr hIcon;
    public int iSysIconIndex;
    public int iIcon;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szPath;
  }
}
