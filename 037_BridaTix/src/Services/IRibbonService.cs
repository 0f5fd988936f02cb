/*
 * Exposes DevExpress MVVM services that view models use to reach WPF controls bound in XAML. Each
 * service holds its target in a dependency property, so the view can bind it, and forwards calls
 * to it. The ribbon service forwards to the ribbon and its BarManager, the UI control service
 * returns the bound element, and the best-fit service sizes table columns.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using BridaTix.Ribbon;

namespace BridaTix.Services
{
    public partial interface IRibbonService
    {
        VelrivikRibbonControl VelrivikRibbon { get; set; }
    }

	/// <summary>
	/// Lets a view model reach one UIElement of the view through either the Control property or
	/// GetControl, which return the same value.
	/// </summary>
	public interface IUiControlService
	{
		System.Windows.UIElement Control { get; set; }

		System.Windows.UIElement GetControl();
	}

    /// <summary>
    /// Forwards ribbon commands to the bound VelrivikRibbon. Every call is a no-op while the ribbon
    /// or its BarManager is null, so view models can call these before the view is attached.
    /// </summary>
    public class RibbonService : DevExpress.Mvvm.UI.ServiceBase, IRibbonService
    {
        public void UpdateCommandCanExecute(params string[] names)
        {
            VelrivikRibbon?.BarManager?.UpdateCommandCanExecute(names);
        }

	    public void UpdateBarItem(string name, UpdateBarItem updateBarItem)
	    {
			VelrivikRibbon?.BarManager?.UpdateBarItem(name, updateBarItem);
	    }

        public void ShowContextualPage(object viewModel)
        {
            VelrivikRibbon?.ShowContextualPage(viewModel);
        }

        public void HideContextualPage(object viewModel)
        {
            VelrivikRibbon?.HideContextualPage(viewModel);
        }

	    public void UpdateGalleryEnabled(string galleryName, bool isEnabled)
	    {
		    VelrivikRibbon?.UpdateGalleryEnabled(galleryName, isEnabled);
	    }

	    public void FocusSearch()
	    {
		    VelrivikRibbon?.BarManager?.FocusSearch();
	    }

        public VelrivikRibbonControl VelrivikRibbon
        {
            get
            {
                return (VelrivikRibbonControl)GetValue(VelrivikRibbonProperty);
            }
            set
            {
                SetValue(VelrivikRibbonProperty, value);
            }
        }

        /// <summary>
        /// Registered as a dependency property so the view can bind the ribbon control to the
        /// service in XAML, with a default of null.
        /// </summary>
        public static readonly DependencyProperty VelrivikRibbonProperty =
            DependencyProperty.Register(
                nameof(VelrivikRibbon),
                typeof(VelrivikRibbonControl),
                typeof(RibbonService),
                new PropertyMetadata(default(VelrivikRibbonControl))
                );
    }

    /// <summary>
    /// Implemented by TableViewBestFitColumnService, which forwards BestFitColumns to the bound
    /// DevExpress TableView.
    /// </summary>
    public interface ITableViewBestFitColumnService
	{
		DevExpress.Xpf.Grid.TableView TableView { get; set; }

		void BestFitColumns();
	}

	public class UiControlService : DevExpress.Mvvm.UI.ServiceBase, IUiControlService
	{
		public System.Windows.UIElement Control
		{
			get => (System.Windows.UIElement) GetValue(ControlProperty);
			set => SetValue(ControlProperty, value);
		}

		public System.Windows.UIElement GetControl()
		{
			// Returns the bound element, or null while nothing is bound.
			return Control ?? null;
		}

		/// <summary>
		/// No metadata is given, so the default value is null.
		/// </summary>
		public static readonly DependencyProperty ControlProperty =
			DependencyProperty.Register(
				nameof(Control),
				typeof(System.Windows.UIElement),
				typeof(UiControlService)
				);
	}

	/// <summary>
	/// BestFitColumns does nothing until TableView is bound, so callers can invoke it at any time.
	/// </summary>
	public class TableViewBestFitColumnService : DevExpress.Mvvm.UI.ServiceBase, ITableViewBestFitColumnService
	{
		public static readonly DependencyProperty TableViewProperty =
			DependencyProperty.Register(
				nameof(TableView),
				typeof(DevExpress.Xpf.Grid.TableView),
				typeof(TableViewBestFitColumnService)
				);

		public DevExpress.Xpf.Grid.TableView TableView
		{
			get => (DevExpress.Xpf.Grid.TableView) GetValue(TableViewProperty);
			set => SetValue(TableViewProperty, value);
		}

		public void BestFitColumns()
		{
			TableView?.BestFitColumns();
		}
	}
}
