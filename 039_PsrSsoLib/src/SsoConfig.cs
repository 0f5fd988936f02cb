using System;
using System.Collections.ObjectModel;
using AlleRo;

namespace PsrSsoLib
{
    /// <summary>
    /// SSO settings of one application: which window to find (by Application/Title), what to start
    /// and the recorded steps. Stored as JSON in the application's settings.
    /// </summary>
    public class SsoConfig : IJalrotorSerializeable
    {
        public Guid ApplicationId { get; set; }
        public string Application { get; set; }
        public string Title { get; set; }
        public bool UseRegexForWindowTitle { get; set; }
        public string ExecuteApplication { get; set; }
        public string ExecuteParameters { get; set; }
        public ObservableCollection<SsoConfigItem> Items { get; set; } = new ObservableCollection<SsoConfigItem>();

        public string GetJson()
        {
            return MtoSerializationLib.JsonSerializer.SerializeObject(this, false, false, false);
        }
    }
}
