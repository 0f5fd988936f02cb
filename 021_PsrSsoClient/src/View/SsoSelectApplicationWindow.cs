using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using PsrSsoClient.Helper;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Modal choice between several containers for one Windows fill; the chosen binding is left in Tag.
    /// </summary>
    public class SsoSelectApplicationWindow : DXWindow
    {
        /// <summary>
        /// The button of each choice; its parameter is the choice.
        /// </summary>
        public static readonly RoutedCommand SelectCommand = new RoutedCommand();

        public SsoSelectApplicationWindow(List<SelectApplicationBinding> applicationBindings)
        {
            Width = 400;
            Height = 300;
            DataContext = applicationBindings;
            Content = new ItemsControl { ItemsSource = applicationBindings, Margin = new System.Windows.Thickness(8) };
            CommandBindings.Add(new CommandBinding(SelectCommand, (sender, args) => Select((SelectApplicationBinding)args.Parameter)));
        }

        public void Select(SelectApplicationBinding binding)
        {
            Tag = binding;
            DialogResult = true;
        }
    }
}
