/*
 * Exposes a JalrotorFlyoutControl through the IMtoFlyoutService interface so callers can reach or
 * dispose the control without referencing the view.
 */
using DevExpress.Mvvm.UI;
using PsrWpfClient.Wpf.Controls;
using System.Windows;

namespace PsrWpfClient.Wpf.Services
{
    public class JalrotorFlyoutService : ServiceBase, IMtoFlyoutService
    {
        #region Services
        public JalrotorFlyoutControl Flyout
        {
            get { return (JalrotorFlyoutControl)GetValue(FlyoutProperty); }
            set { SetValue(FlyoutProperty, value); }
        }

        /// <summary>
        /// Registering Flyout as a dependency property lets the control be bound from XAML; it
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty FlyoutProperty =
             DependencyProperty.Register("Flyout", typeof(JalrotorFlyoutControl), typeof(JalrotorFlyoutService), new PropertyMetadata(null));

        #endregion

        #region Methodes

        public JalrotorFlyoutControl GetFlyout()
        {
            return Flyout;
        }

        public void DisposeFlyout()
        {
            // Disposes the control but leaves the property set to it.
            Flyout?.Dispose();
        }

        #endregion

    }
}
