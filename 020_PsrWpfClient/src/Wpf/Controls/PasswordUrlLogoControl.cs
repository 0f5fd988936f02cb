using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Controls
{
    /// <summary>
    /// Shows the logo of a password's URL; handed around through ControlBindingProxy.
    /// </summary>
    public class PasswordUrlLogoControl : UserControl
    {
    }
}
