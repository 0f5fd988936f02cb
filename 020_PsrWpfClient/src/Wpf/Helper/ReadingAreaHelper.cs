/*
 * Resizes reading pane grids when an attached orientation value changes on a DevExpress panel.
 * Setting AttachedOrientation on a PanelBase starts a walk of the panel's logical children that
 * descends into nested PanelBase children. A child named ReadingAreaGrid whose DataContext is one
 * of several list view models is sized from that view model's SelectedUiOrientation. A bottom pane
 * gets a fixed height, a right pane gets a fixed width, and a disabled pane gets automatic size on
 * both axes. Each child with another name is set back to automatic width and height.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using PsrWpfClient.ViewModel.Notifications;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.ViewModel.Logbook;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Role;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.ActiveDirectory;
using PsrWpfClient.Wpf.Const;


namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Holds no state; the attached property is the entry point, and its value only serves as the
    /// trigger for resizing.
    /// </summary>
    class ReadingAreaHelper
    {
        /// <summary>
        /// The metadata gives a change callback but no default, so the default is
        /// default(Orientation), Horizontal. Setting the value it already has, including Horizontal
        /// when it was never set, raises no callback and resizes nothing.
        /// </summary>
        public static readonly DependencyProperty AttachedOrientationProperty =
            DependencyProperty.RegisterAttached("AttachedOrientation", typeof(Orientation), typeof(ReadingAreaHelper),
                new FrameworkPropertyMetadata(AttachedOrientationPropertyChanged));

        public static void SetAttachedOrientation(UIElement element, Orientation value) =>
            element.SetValue(AttachedOrientationProperty, value);

        public static Orientation GetAttachedOrientation(UIElement element) =>
            (Orientation)element.GetValue(AttachedOrientationProperty);



        /// <summary>
        /// The new orientation value is not read; sizes come from the view models'
        /// SelectedUiOrientation. A source that is not a PanelBase becomes null and is ignored by
        /// FullResetWidth.
        /// </summary>
        private static void AttachedOrientationPropertyChanged(DependencyObject source,
                    DependencyPropertyChangedEventArgs e)
        {
            FullResetWidth(source as PanelBase);
        }

        private static void FullResetWidth(PanelBase control)
        {
            // Null ends the recursion. It occurs for a non-PanelBase source above and for every
            // child that is not itself a PanelBase.
            if (control == null)
            {
                return;
            }
           
            // Each child is sized if it is a matching reading pane grid, otherwise reset to
            // automatic size, and is then searched for nested panels by the recursive call at the
            // end of the loop body.
            foreach (FrameworkElement child in control.GetLogicalChildren(true))
            {
                // The name check and the type test must both pass. A ReadingAreaGrid with any
                // other DataContext is neither sized here nor reset below, so it keeps its current
                // Height and Width.
                PasswordListViewModel passwordListViewModel = child.DataContext as PasswordListViewModel;
                if (passwordListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                        if (passwordListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                        {
                            // Bottom pane: fixed height from ConstReadingArea, and width NaN,
                            // which WPF treats as automatic so layout decides it.
                            child.Height = ConstReadingArea.DefaultHeight;
                            child.Width = double.NaN;
                        }
                        // The three checks are separate ifs, not else-ifs; a SelectedUiOrientation
                        // that matches none of them leaves the grid's size unchanged.
                        if (passwordListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                        {
                            // Right pane: height is left to layout, and width is fixed from
                            // ConstReadingArea.
                            child.Height = double.NaN;
                            child.Width = ConstReadingArea.DefaultWidth;
                        }
                        if (passwordListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                        {
                            // Disabled pane: both dimensions return to automatic sizing, undoing
                            // whichever fixed size an earlier orientation set.
                            child.Height = double.NaN;
                            child.Width = double.NaN;
                        }
                                          
                }

               
                // Same three-way sizing as above, here for an organisation unit list; the blocks
                // differ only in the view model type tested.
                OrganisationUnitsListViewModel organisationUnitListViewModel = child.DataContext as OrganisationUnitsListViewModel;
                if (organisationUnitListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                    if (organisationUnitListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                    {
                        child.Height = ConstReadingArea.DefaultHeight;
                        child.Width = double.NaN;
                    }
                    if (organisationUnitListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                    {
                        child.Height = double.NaN;
                        child.Width = ConstReadingArea.DefaultWidth;
                    }
                    if (organisationUnitListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                    {
                        child.Height = double.NaN;
                        child.Width = double.NaN;
                    }
                }


               
                // Role list: the same name check and orientation mapping apply.
                RolesListViewModel roleListViewModel = child.DataContext as RolesListViewModel;
                if (roleListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                    if (roleListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                    {
                        child.Height = ConstReadingArea.DefaultHeight;
                        child.Width = double.NaN;
                    }
                    if (roleListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                    {
                        child.Height = double.NaN;
                        child.Width = ConstReadingArea.DefaultWidth;
                    }
                    if (roleListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                    {
                        child.Height = double.NaN;
                        child.Width = double.NaN;
                    }
                }


                // Formular list: the same name check and orientation mapping apply.
                FormularListViewModel formularListViewModel = child.DataContext as FormularListViewModel;
                if (formularListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                    if (formularListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                    {
                        child.Height = ConstReadingArea.DefaultHeight;
                        child.Width = double.NaN;
                    }
                    if (formularListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                    {
                        child.Height = double.NaN;
                        child.Width = ConstReadingArea.DefaultWidth;
                    }
                    if (formularListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                    {
                        child.Height = double.NaN;
                        child.Width = double.NaN;
                    }
                }

                // Each block repeats the whole lookup and comparison. Another list view model with
                // a reading pane gets sized only if a block like these is added for its type.
                NotificationsListViewModel notificationsListViewModel = child.DataContext as NotificationsListViewModel;
                if (notificationsListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                    if (notificationsListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                    {
                        child.Height = ConstReadingArea.DefaultHeight;
                        child.Width = double.NaN;
                    }
                    if (notificationsListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                    {
                        child.Height = double.NaN;
                        child.Width = ConstReadingArea.DefaultWidth;
                    }
                    if (notificationsListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                    {
                        child.Height = double.NaN;
                        child.Width = double.NaN;
                    }
                }

                // Logbook list: the same name check and orientation mapping apply.
                LogbookListViewModel logbookListViewModel = child.DataContext as LogbookListViewModel;
                if (logbookListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                    if (logbookListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                    {
                        child.Height = ConstReadingArea.DefaultHeight;
                        child.Width = double.NaN;
                    }
                    if (logbookListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                    {
                        child.Height = double.NaN;
                        child.Width = ConstReadingArea.DefaultWidth;
                    }
                    if (logbookListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                    {
                        child.Height = double.NaN;
                        child.Width = double.NaN;
                    }
                }

                // Active Directory profile list: the same name check and orientation mapping
                // apply.
                ActiveDirectoryProfileListViewModel activeDirectoryProfileListViewModel = child.DataContext as ActiveDirectoryProfileListViewModel;
                if (activeDirectoryProfileListViewModel != null && child.Name == "ReadingAreaGrid")
                {
                    //ReadingAreaOrientationMode
                    if (activeDirectoryProfileListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailBottom)
                    {
                        child.Height = ConstReadingArea.DefaultHeight;
                        child.Width = double.NaN;
                    }
                    if (activeDirectoryProfileListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailRight)
                    {
                        child.Height = double.NaN;
                        child.Width = ConstReadingArea.DefaultWidth;
                    }
                    if (activeDirectoryProfileListViewModel.SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                    {
                        child.Height = double.NaN;
                        child.Width = double.NaN;
                    }
                }

                // This runs for every child except the reading pane grid, so the size set above
                // is kept when the loop moves on.
                if (child.Name != "ReadingAreaGrid")
                {
                    // NaN on both axes means automatic sizing in WPF and drops any fixed size this
                    // element carried.
                    child.Height = double.NaN;
                    child.Width = double.NaN;
                }
                // Recurse into the child if it is a panel; a non-panel passes null and returns at
                // once. The recursion runs after the sizing, so a parent is sized before its own
                // children are visited.
                FullResetWidth(child as PanelBase);
            }
           
        }
    }
}
