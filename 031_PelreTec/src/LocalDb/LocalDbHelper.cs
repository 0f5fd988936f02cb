/*
 * Makes sure the database file named by a connection string's AttachDbFileName entry exists,
 * creating it on the LocalDB instance when missing. The method reads that entry, checks its
 * directory and base name, reports progress through PsrTrace, then runs CREATE DATABASE that puts
 * the data and log files side by side.
 */
using System;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using PrisaRio;

namespace PelreTec.LocalDb {
    internal static class LocalDbHelper {
        public static void CreateLocalDbFileIfNotExists(string connectionString) {
            object attachValue;
            if (!new OdbcConnectionStringBuilder(connectionString).TryGetValue("AttachDbFileName", out attachValue)) {
                throw new NotSupportedException("LocalDb only with AttachDbFileName-syntax in connection-string supported!");
            }

            string fileName = attachValue as string;
            if (string.IsNullOrWhiteSpace(fileName)) {
                throw new InvalidOperationException("AttachDbFileName in connection-string is empty!");
            }

            // An existing file ends the call early, and nothing checks whether it is attached.
            if (File.Exists(fileName)) {
                return;
            }

            PsrTrace.ReportMessage(null, "Creating local config storage file " + fileName + "...", EscalationLevels.NormalMessage, PsrTraceCategories.ClientOfflineMode);

            string directory = Path.GetDirectoryName(fileName);
            string databaseName = Path.GetFileNameWithoutExtension(fileName);
            if (string.IsNullOrWhiteSpace(directory)) {
                throw new InvalidOperationException("AttachDbFileName-Directory-path in connection-string is invalid");
            }
            if (string.IsNullOrWhiteSpace(databaseName)) {
                throw new InvalidOperationException("AttachDbFileName-Filename in connection-string is invalid");
            }

            string filePathWithoutExtension = Path.Combine(directory, databaseName);
            // Doubling any closing bracket keeps the name one bracketed identifier, so "a]b"
            // becomes "[a]]b]".
            string quotedName = "[" + databaseName.Replace("]", "]]") + "]";
            string quotedLogName = "[" + (databaseName + "_log").Replace("]", "]]") + "]";
            // Single quotes are doubled because the path goes inside SQL string literals.
            string escapedPath = filePathWithoutExtension.Replace("'", "''");

            using (SqlConnection connection = new SqlConnection("Data Source=(localdb)\\mssqllocaldb ")) {
                connection.Open();
                // With C:\data\cfg.mdf, {0} is C:\data\cfg, which gives the files cfg.mdf and
                // cfg_log.ldf with logical names [cfg] and [cfg_log].
                string sql = string.Format(@"
                    CREATE DATABASE {1}
                    ON PRIMARY (
                       NAME={1},
                       FILENAME = '{0}.mdf'
                    )
                    LOG ON (
                        NAME={2},
                        FILENAME = '{0}_log.ldf'
                    )", escapedPath, quotedName, quotedLogName);
                using (SqlCommand command = new SqlCommand(sql, connection)) {
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
