/*
 * Plain data holders that pair a list of named document options with a layout string, with no
 * behavior or validation.
 */
using PsrClientLayer.BindingObjects;
using System.Collections.Generic;

namespace PsrWpfClient.ViewModel.Dashboard
{
    public class DashboardOptionWpfHelper
    {
        /// <summary>
        /// Starts as null until a caller assigns a list.
        /// </summary>
        public List<DashboardItemOption> Options { get; set; }
        public string Layout { get; set; }
    }

    public class DashboardItemOption
    {
        public DocumentOption DocumentOption { get; set; }
        public string Name { get; set; }
    }
}
