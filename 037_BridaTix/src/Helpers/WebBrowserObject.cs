namespace BridaTix.Helpers
{
    /// <summary>
    /// An installed web browser: its registered name and program path.
    /// </summary>
    public class WebBrowserObject
    {
        public string BrowserName { get; set; }

        public string ApplicationPath { get; set; }
    }
}
