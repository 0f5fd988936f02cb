namespace PsrClientLayer
{
    /// <summary>
    /// Settings handed to the offline mode sync: where the offline database lies and how to open it.
    /// </summary>
    public class OfflineModeSettings
    {
        public string DbDirectoryPath { get; set; }

        public string OdbcConnectionString { get; set; }
    }
}
