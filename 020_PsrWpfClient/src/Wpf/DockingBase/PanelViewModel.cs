/*
 * Holds the bindable state of a docked panel as WPF dependency properties: name, display name, the
 * hosted view model, activate and close permissions, active and visible flags, and a tab image.
 * Because the class derives from DependencyObject, WPF handles change notification for every
 * property, and none of the setters raise events themselves. The constructor passes the target
 * name "PanelHost" to the DevExpress docking helper as the container for the panel.
 * DocumentViewModel replaces that name after this base constructor runs.
 */
using DevExpress.Xpf.Docking;
using PsrWpfClient.ViewModel.Base;
using System.Windows;
using System.Windows.Media;

namespace PsrWpfClient.Wpf.DockingBase
{
    public class PanelViewModel : DependencyObject
    {
        #region - Constructors -
        public PanelViewModel()
        {
            MVVMHelper.SetTargetName(this, "PanelHost");
        }
        #endregion
        
        #region - Dependency Properties -
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(PanelViewModel));
        public static readonly DependencyProperty DisplayNameProperty = DependencyProperty.Register("DisplayName", typeof(string), typeof(PanelViewModel));
        /// <summary>
        /// Content holds the panel's own view model and is typed as PsrViewModelBase, so only that
        /// type or a subclass can be stored.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(PsrViewModelBase), typeof(PanelViewModel));
        public static readonly DependencyProperty AllowActivateProperty = DependencyProperty.Register("AllowActivate", typeof(bool), typeof(PanelViewModel));
        /// <summary>
        /// AllowClose is the only property given metadata: it defaults to true, so panels can be
        /// closed unless a caller sets it to false, while the other flags default to false.
        /// </summary>
        public static readonly DependencyProperty AllowCloseProperty = DependencyProperty.Register("AllowClose", typeof(bool), typeof(PanelViewModel), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(PanelViewModel));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(PanelViewModel));
        public static readonly DependencyProperty TabImageProperty = DependencyProperty.Register("TabImage", typeof(ImageSource), typeof(DocumentViewModel));
        #endregion
        
        #region - Properties -
        /// <summary>
        /// SetValue rejects a value that does not match the registered type by throwing an
        /// exception, so the casts in these getters hold; the string properties read null until
        /// assigned.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }
        
        public string DisplayName
        {
            get
            {
                return (string)GetValue(DisplayNameProperty);
            }
            set
            {
                SetValue(DisplayNameProperty, value);
            }
        }
        
        public PsrViewModelBase Content
        {
            get
            {
                return (PsrViewModelBase)GetValue(ContentProperty);
            }
            set
            {
                SetValue(ContentProperty, value);
            }
        }
        
        public bool AllowActivate
        {
            get
            {
                return (bool)GetValue(AllowActivateProperty);
            }
            set
            {
                SetValue(AllowActivateProperty, value);
            }
        }
        
        public bool AllowClose
        {
            get
            {
                return (bool)GetValue(AllowCloseProperty);
            }
            set
            {
                SetValue(AllowCloseProperty, value);
            }
        }
        
        /// <summary>
        /// IsActive and IsVisible have no change callbacks here, so any reaction to a change
        /// happens only in whatever binds to them.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return (bool)GetValue(IsActiveProperty);
            }
            set
            {
                SetValue(IsActiveProperty, value);
            }
        }
        
        public bool IsVisible
        {
            get
            {
                return (bool)GetValue(IsVisibleProperty);
            }
            set
            {
                SetValue(IsVisibleProperty, value);
            }
        }
        
        public ImageSource TabImage
        {
            get
            {
                return (ImageSource)GetValue(TabImageProperty);
            }
            set
            {
                SetValue(TabImageProperty, value);
            }
        }
        #endregion
    }
}
