/*
 * Hands out a flyout control and disposes it.
 */
using System.Windows;
using System.Windows.Threading;
using BridaTix.Services;
using PsrWpfClient.Wpf.Controls;

namespace PsrWpfClient.Wpf.Services
{
    public interface IMtoFlyoutService
    {
        JalrotorFlyoutControl GetFlyout();
        void DisposeFlyout();
    }
}
