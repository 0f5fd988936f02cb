/*
 * Builds ribbon gallery entries: CreateGalleryItem wraps a caption, icon, command and command
 * parameter into a session-bound BarItemBinding, with the parameter defaulting to an empty string.
 */
using System.Windows.Input;
using System.Windows.Media;
using TelneNia.BindingObjects;
using TelneNia.Handler;

namespace TelneNia.Utils
{
    public class RibbonHelper
    {
        public static BarItemBinding CreateGalleryItem(OmSessionId sessionId, string caption, ImageSource icon, ICommand command, string parameter = "")
        {
            return new BarItemBinding(sessionId)
                {
                    Caption = caption,
                    Icon = icon,
                    Command = command,
                    Parameter = parameter
                };
        }
    }
}
