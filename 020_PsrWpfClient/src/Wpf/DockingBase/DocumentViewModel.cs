/*
 * Extends the docking panel view model with document state: floating permission, an editing flag
 * and tab header width as dependency properties, plus a header string that notifies through
 * INotifyPropertyChanged rather than the dependency property system. The constructor moves the
 * instance from the panel host to the document host.
 */
using DevExpress.Xpf.Docking;
using PsrClientLayer.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace PsrWpfClient.Wpf.DockingBase
{
    public class DocumentViewModel : PanelViewModel, INotifyPropertyChanged
    {
        #region - Members -
        /// <summary>
        /// Backing field for DisplayHeader; it is not a dependency property, so change notification
        /// comes only from OnPropertyChanged.
        /// </summary>
        private string _displayHeader;
        #endregion
        
        #region - Dependency Properties -
        public static readonly DependencyProperty AllowFloatProperty = DependencyProperty.Register("AllowFloat", typeof(bool), typeof(DocumentViewModel));
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register("IsEditing", typeof(bool), typeof(DocumentViewModel));
        /// <summary>
        /// No metadata is given, so AllowFloat and IsEditing default to false and TabHeaderWidth to
        /// 0.0.
        /// </summary>
        public static readonly DependencyProperty TabHeaderWidthProperty = DependencyProperty.Register("TabHeaderWidth", typeof(double), typeof(DocumentViewModel));
        #endregion
        #region - Properties -
        public bool AllowFloat
        {
            get { return (bool)GetValue(AllowFloatProperty); }
            set { SetValue(AllowFloatProperty, value); }
        }

        public double TabHeaderWidth
        {
            get { return (double)GetValue(TabHeaderWidthProperty); }
            set { SetValue(TabHeaderWidthProperty, value); }
        }

        public DocumentViewModel()
        {
            // The base constructor has already set the target name to "PanelHost"; this call runs
            // after it and replaces that value, so documents target the host named "DocumentHost".
            MVVMHelper.SetTargetName(this, "DocumentHost");
        }

        public string DisplayHeader
        {
            get { return _displayHeader; }
            set
            {
                _displayHeader = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }
        #endregion
        
        #region NotifyProperty Member        
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
