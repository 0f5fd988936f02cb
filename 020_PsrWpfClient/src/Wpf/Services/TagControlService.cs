/*
 * Exposes a TagControl, bound through the TagControl dependency property, behind
 * ITagControlService, so view models can save new tags or dispose the control without touching the
 * view.
 */
using DevExpress.Mvvm.UI;
using BridaTix.Controls;
using System.Windows;

namespace PsrWpfClient.Wpf.Services
{
    /// <summary>
    /// TagControl Service
    /// </summary>
    public class TagControlService : ServiceBase, ITagControlService
    {
        #region DependencyProperty

        /// <summary>
        /// TagControl
        /// </summary>
        public TagControl TagControl
        {
            get { return (TagControl) GetValue(TagControlProperty); }
            set { SetValue(TagControlProperty, value); }
        }
        public static readonly DependencyProperty TagControlProperty =
            DependencyProperty.Register("TagControl", typeof(TagControl), typeof(TagControlService), new PropertyMetadata(null));

        #endregion


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // No-op when no control is bound; the property keeps its value after disposal.
            TagControl?.Dispose();
        }

        /// <summary>
        /// Save New Tags
        /// </summary>
        public void SaveNewTags()
        {
            // Forwards to the control's own save of newly entered tags; does nothing when unbound.
            TagControl?.SaveNewTags();
        }
    }
}
