/*
 * Finds the monitor friendly name for a Windows Forms screen by querying the active display
 * configuration. GetAllMonitorsFriendlyNames first asks for buffer sizes, then fills the path and
 * mode arrays, and yields one name for each target-type mode in the order they are returned.
 * DeviceFriendlyName pairs the screen's index in Screen.AllScreens with the same index in that
 * sequence. Any display-config error code becomes a Win32Exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JalrotorWindowLib;

namespace PsrWpfClient.Utils {
    public static class ScreenHelper {
        /// <summary>
        /// Asks for the target name of one adapter/target pair; header.size carries the full struct
        /// size and header.type selects the target-name request.
        /// </summary>
        private static string MonitorFriendlyName(User32.LUID adapterId, uint targetId) {
            var deviceName = new User32.DISPLAYCONFIG_TARGET_DEVICE_NAME {
                header = {
                    size = (uint) Marshal.SizeOf(typeof(User32.DISPLAYCONFIG_TARGET_DEVICE_NAME)),
                    adapterId = adapterId,
                    id = targetId,
                    type = User32.DISPLAYCONFIG_DEVICE_INFO_TYPE.DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME
                }
            };

            var error = User32.DisplayConfigGetDeviceInfo(ref deviceName);

            if (error != User32.ERROR_SUCCESS)
                throw new Win32Exception(error);

            return deviceName.monitorFriendlyDeviceName;
        }

        private static IEnumerable<string> GetAllMonitorsFriendlyNames() {
            uint pathsCount = 0, modesCount = 0;
            var error = User32.GetDisplayConfigBufferSizes(
                User32.QUERY_DEVICE_CONFIG_FLAGS.QDC_ONLY_ACTIVE_PATHS,
                ref pathsCount, ref modesCount);

            if (error != User32.ERROR_SUCCESS)
                throw new Win32Exception(error);

            var paths = new User32.DISPLAYCONFIG_PATH_INFO[pathsCount];
            var modes = new User32.DISPLAYCONFIG_MODE_INFO[modesCount];

            error = User32.QueryDisplayConfig(
                User32.QUERY_DEVICE_CONFIG_FLAGS.QDC_ONLY_ACTIVE_PATHS,
                ref pathsCount, paths, ref modesCount, modes, IntPtr.Zero);

            if (error != User32.ERROR_SUCCESS)
                throw new Win32Exception(error);

            // Loops over modesCount as updated by QueryDisplayConfig. Only target modes name a
            // monitor, so source modes in the same array are skipped.
            for (var i = 0; i < modesCount; i++) {
                if (modes[i].infoType != User32.DISPLAYCONFIG_MODE_INFO_TYPE.DISPLAYCONFIG_MODE_INFO_TYPE_TARGET)
                    continue;

                yield return MonitorFriendlyName(modes[i].adapterId, modes[i].id);
            }
        }

        public static string DeviceFriendlyName(this Screen screen) {
            // The sequence is lazy. The display configuration is queried only when ToArray runs,
            // and that happens only after a matching screen is found.
            var screenFriendlyNames = GetAllMonitorsFriendlyNames();
            for (var i = 0; i < Screen.AllScreens.Length; i++) {
                if (Equals(screen, Screen.AllScreens[i]))
                    return screenFriendlyNames.ToArray()[i];
            }

            // Null when the screen does not equal any entry in Screen.AllScreens.
            return null;
        }
    }
}
