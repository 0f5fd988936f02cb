/*
 * Reports whether the process runs on a multi-session terminal server. It fills an OSVERSIONINFOEX
 * structure through kernel32's GetVersionEx and tests two bits of the suite mask. The raw mask is
 * written to the debug log, and any exception during the call is logged and answered with false.
 */
using System;
using System.Runtime.InteropServices;
using PrisaRio;
using BridaTix.Helpers;

namespace PsrSsoClient.Helper
{
    public static class OperationSystemHelper
    {
        [DllImport("kernel32")]
        static extern bool GetVersionEx(ref OSVERSIONINFOEX osvi);

        public static bool IsOnTerminalServer()
        {
            var osVersionInfo = new OSVERSIONINFOEX();

            // The API reads this size to learn that the extended structure is passed, so it must
            // be set before the call.
            osVersionInfo.dwOSVersionInfoSize = (uint)Marshal.SizeOf(osVersionInfo);
            try
            {
                GetVersionEx(ref osVersionInfo);
                DebugHelper.AddDebugEntry("Terminalserver check: " + osVersionInfo.wSuiteMask, PsrTraceCategories.Wcf);
                // True only when VER_SUITE_TERMINAL is set and VER_SUITE_SINGLEUSERTS is not. For
                // example, mask 0x0010 gives true, while 0x0110 (both bits) gives false.
                return !osVersionInfo.wSuiteMask.HasFlag(SuiteMask.VER_SUITE_SINGLEUSERTS) && osVersionInfo.wSuiteMask.HasFlag(SuiteMask.VER_SUITE_TERMINAL);
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex);
                return false;
            }
        }

        private struct OSVERSIONINFOEX
        {
            // The OSVersionInfoSize field must be set to Marshal.SizeOf(this)
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;
            /// <summary>
            /// The service pack string is stored inline as a fixed buffer of 128 characters,
            /// matching the native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            /// <summary>
            /// The field order and sizes must match the native structure: ushort for the WORD mask,
            /// byte for the product type and the reserved byte.
            /// </summary>
            public SuiteMask wSuiteMask;
            public ProductType wProductType;
            public byte wReserved;
        }

        private enum ProductType : byte
        {
            VER_NT_DOMAIN_CONTROLLER = 2,
            VER_NT_SERVER = 3,
            VER_NT_WORKSTATION = 1,
        }

        /// <summary>
        /// Flags allows HasFlag to test single bits of the combined mask.
        /// </summary>
        [Flags]
        private enum SuiteMask : ushort
        {
            VER_SUITE_BACKOFFICE = 0x00000004,
            VER_SUITE_BLADE = 0x00000400,
            VER_SUITE_COMPUTE_SERVER = 0x00004000,
            VER_SUITE_DATACENTER = 0x00000080,
            VER_SUITE_ENTERPRISE = 0x00000002,
            VER_SUITE_EMBEDDEDNT = 0x00000040,
            VER_SUITE_PERSONAL = 0x00000200,
            VER_SUITE_SINGLEUSERTS = 0x00000100,
            VER_SUITE_SMALLBUSINESS = 0x00000001,
            VER_SUITE_SMALLBUSINESS_RESTRICTED = 0x00000020,
            VER_SUITE_STORAGE_SERVER = 0x00002000,
            VER_SUITE_TERMINAL = 0x00000010,
            VER_SUITE_WH_SERVER = 0x00008000,
        }
    }
}
