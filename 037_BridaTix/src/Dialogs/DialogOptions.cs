using System.Windows;

namespace BridaTix.Dialogs
{
    /// <summary>
    /// Window size and look of a dialog; sizes are before the UI scale. Zero leaves a size open.
    /// </summary>
    public class DialogOptions
    {
        public DialogOptions(double width, double height = 0, double minWidth = 0, double minHeight = 0)
        {
            Width = width;
            Height = height;
            MinWidth = minWidth;
            MinHeight = minHeight;
        }

        /// <summary>
        /// The options a dialog gets when none are given: sized to its content.
        /// </summary>
        public static DialogOptions GetDefaultDialogOptions() => new DialogOptions(0);

        public double Width { get; set; }

        public double Height { get; set; }

        public double MinWidth { get; set; }

        public double MinHeight { get; set; }

        public bool AllowResize { get; set; }

        public WindowStyle WindowStyle { get; set; } = WindowStyle.SingleBorderWindow;

        /// <summary>
        /// Shows the title (with the owner's icon when ShowIcon is set) above the content, for windows without a title bar.
        /// </summary>
        public bool ShowTitle { get; set; }

        public bool ShowIcon { get; set; }

        /// <summary>
        /// Called while the space key is held down in the dialog.
        /// </summary>
        public System.Action OnSpaceKeyHeld { get; set; }
    }
}
