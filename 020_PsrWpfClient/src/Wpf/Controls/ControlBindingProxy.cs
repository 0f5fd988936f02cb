/*
 * Typed binding proxy whose Data property casts the inherited DataProperty value to
 * PasswordUrlLogoControl.
 */
using System.Windows;
using BridaTix.Helpers;

namespace PsrWpfClient.Wpf.Controls
{
    public class ControlBindingProxy : BindingProxy
    {
        public PasswordUrlLogoControl Data
        {
            get => (PasswordUrlLogoControl)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }
    }
}
