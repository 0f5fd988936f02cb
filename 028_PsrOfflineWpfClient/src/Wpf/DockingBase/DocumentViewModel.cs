/*
 * Document panel view model for the DevExpress docking layout that keeps the float, editing and
 * tab-width settings as dependency properties. The display header is a plain field that reports
 * changes through its own PropertyChanged event. The constructor tags each instance with the
 * target name "DocumentHost".
 */
using BridaTix.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PsrOfflineWpfClient.Wpf.DockingBase
{
    using System.Windows;
    using DevExpress.Xpf.Docking;

    /// <summary>
    /// Document view model
    /// </summary>
    public class DocumentViewModel : PanelViewModel, INotifyPropertyChanged
    {
        #region Properties and Fields

        #region DependencyProperties

        /// <summary>
        /// AllowFloat property
        /// </summary>
        public static readonly DependencyProperty AllowFloatProperty =
            DependencyProperty.Register(nameof(AllowFloat), typeof(bool), typeof(DocumentViewModel));

      

        /// <summary>
        /// IsEditing property
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register(nameof(IsEditing), typeof(bool), typeof(DocumentViewModel));


        /// <summary>
        /// TabHeaderWidth property
        /// </summary>
        public static readonly DependencyProperty TabHeaderWidthProperty =
            DependencyProperty.Register(nameof(TabHeaderWidth), typeof(double), typeof(DocumentViewModel));



        #endregion

        /// <summary>
        /// Backing field for DisplayHeader. It is not a dependency property, so bindings learn of
        /// changes only through PropertyChanged.
        /// </summary>
        private string _displayHeader;

        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets whether the document panel can be floated
        /// </summary>
        public bool AllowFloat
        {
            // The property is registered without metadata, so it reads false until something sets
            // it.
            get { return (bool)GetValue(AllowFloatProperty); }
            set { SetValue(AllowFloatProperty, value); }
        }


        /// <summary>
        /// Gets/sets the width of tab header
        /// </summary>/
        public double TabHeaderWidth
        {
            // The property is registered without metadata, so it reads 0.0 until something sets
            // it.
            get { return (double)GetValue(TabHeaderWidthProperty); }
            set { SetValue(TabHeaderWidthProperty, value); }
        }

        #endregion

        #region Constructor
        public DocumentViewModel()
        {
            // MVVMHelper uses this name to pick the layout target, so a new document lands in the
            // item named "DocumentHost".
            MVVMHelper.SetTargetName(this, "DocumentHost");
        }

        #endregion Constructor

        public string DisplayHeader
        {
            get { return _displayHeader; }
            set
            {
                _displayHeader = value; 
                // The event is raised on every set, even when the value is unchanged.
                OnPropertyChanged();
            }
        }

       
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so DisplayHeader raises
            // "DisplayHeader".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
