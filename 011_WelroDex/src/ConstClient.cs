/*
 * Shared client constants: folder and executable names, timing values, a connection string
 * template, and three properties that build paths again on every read. Public const values are
 * copied into each referencing assembly at build time, so a changed value only reaches assemblies
 * that are rebuilt. PsrConfigPath and PsrCrashreportsPath create missing folders under the user's
 * application data folder; PsrConfigExePath does not touch the disk.
 */
using System;
using System.IO;

namespace WelroDex
{
    public static class ConstClient
    {
        public const string MainApplicationFolder = "FENRANO";

        public const string ProgramNameLong = "Password Safe";

        public const string ProgramNameShort = "PSR";

        public const string ProgramUserDirectoryFolder = "Password Safe and Repository Client";

        public const string CrashreportsFolderName = "crashreports";

        /// <summary>
        /// Returns ApplicationData\FENRANO\Password Safe and Repository Client\psr.pc8. Only the
        /// folder is created when it is missing, along with any missing parents; the file is not.
        /// If the folder cannot be created, this getter throws.
        /// </summary>
        public static string PsrConfigPath
        {
            get
            {
                var userConfigDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), MainApplicationFolder, ProgramUserDirectoryFolder);
                if (!Directory.Exists(userConfigDirectoryPath))
                {
                    Directory.CreateDirectory(userConfigDirectoryPath);
                }

                return Path.Combine(userConfigDirectoryPath, $"psr.pc8");
            }
        }

        /// <summary>
        /// Works from the base directory without touching the disk. GetDirectoryName drops only the
        /// last segment, so "C:\App\" gives "C:\App\psr.pc8", and "C:\App\bin" gives the same.
        /// Returns null when either step yields a blank value.
        /// </summary>
        public static string PsrConfigExePath
        {
            get
            {
                var currentHome = AppDomain.CurrentDomain.BaseDirectory;
                if (!string.IsNullOrWhiteSpace(currentHome))
                {
                    var parentHomeDirectory = Path.GetDirectoryName(currentHome);
                    if (!string.IsNullOrWhiteSpace(parentHomeDirectory))
                    {
                        return Path.Combine(parentHomeDirectory, $"psr.pc8");
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Uses the same tree as PsrConfigPath plus the crashreports folder, which is created on
        /// read if missing; it returns the folder path, not a file.
        /// </summary>
        public static string PsrCrashreportsPath
        {
            get
            {
                var psrCrashreportsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), MainApplicationFolder, ProgramUserDirectoryFolder,
                    CrashreportsFolderName);
                if (!Directory.Exists(psrCrashreportsPath))
                {
                    Directory.CreateDirectory(psrCrashreportsPath);
                }

                return psrCrashreportsPath;
            }
        }

        public const string OfflineDbFolderName = "OfflineDB";

        public const string OfflineClientExeName = "PSROfflineClient";

        public const string OnlineClientExeName = "PSRClient";

        /// <summary>
        /// Passing this string unchanged to string.Format throws a FormatException, because
        /// {CEDBPATH} and {Password} are named tokens, not numeric indexes.
        /// </summary>
        public const string OfflineDatabaseConnectionString = "Data Source = {CEDBPATH};Persist Security Info = False;Max Buffer Size=10240;Max Database Size=4091;Password={Password}";

        public const string ProgramDocumentStorageFolder = "DocumentStorage";

        public const string DataImagesCacheFolder = "ImageCache";

        public const int PreviewDelayTime = 375;

        public const int ApplicationsDelayTime = 375;

        public const int SealInformationDelayTime = 2000;

        public const string EmptyFileExtensionAllowed = "_{216AEF30-66A6-4B6C-B993-437A5A473C12}_";

        public const string ZeroWidthWhitespace = "\u200B";
    }
}
