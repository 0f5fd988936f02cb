/*
 * Holds fixed folder names, a debug-mode string and the location of the client's psr.pc8
 * configuration file under the user's roaming application data.
 */
using System;
using System.IO;


namespace PsrOfflineWpfClient.Base
{
    public static class OfflineClientConst
    {
        public const string MainApplicationFolder = "FENRANO";
        public const string ProgramUserDirectoryFolder = "Password Safe and Repository Client";
        public const string DebugMode = "debug";
        public static string PsrConfigPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), MainApplicationFolder, ProgramUserDirectoryFolder);
                // Each read of the property creates the folder chain when it is missing, so the
                // returned path always points into an existing directory. Only the folders are
                // created; the file itself is not.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return Path.Combine(path, "psr.pc8");
            }
        }
    }
}
