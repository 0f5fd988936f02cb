/*
 * Holds the activity settings offered as widget options. The collection starts with the single
 * settings object passed in, and SelectedWidgetActivitySetting is set separately.
 */
using System.Collections.ObjectModel;

namespace PsrClientLayer.Models
{
    public class WidgetOptionModel
    {
        public WidgetOptionModel(WidgetActivitySettings activitySettings)
        {
            WidgetActivitySettings = new ObservableCollection<WidgetActivitySettings> { activitySettings };
        }
        
        #region Properties
     
        public WidgetActivitySettings SelectedWidgetActivitySetting { get; set; }
        
        public ObservableCollection<WidgetActivitySettings> WidgetActivitySettings { get; private set; }

        #endregion
    }
}
