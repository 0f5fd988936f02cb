/*
 * Builds a BarItemBinding gallery entry from its caption, icon, command and parameter; the
 * parameter defaults to an empty string.
 */
using System.Windows.Input;
using System.Windows.Media;
using PsrClientLayer.BindingObjects;

namespace PsrClientLayer.Utils
{
    public class RibbonHelper
    {
        public static BarItemBinding CreateGalleryItem(string caption, ImageSource icon, ICommand command, string parameter = "")
        {
            return new BarItemBinding { Caption = caption, Icon = icon, Command = command, Parameter = parameter };
        }
    }
}
