using System.Windows.Input;

namespace BridaTix.Dialogs
{
    /// <summary>
    /// A button the dialog window shows below its content.
    /// </summary>
    public class DialogButton
    {
        public DialogButton(string text, ICommand command, object commandParameter = null)
        {
            Text = text;
            Command = command;
            CommandParameter = commandParameter;
        }

        public string Text { get; }

        public ICommand Command { get; }

        public object CommandParameter { get; }

        public bool IsDefault { get; set; }

        public bool IsCancel { get; set; }

        /// <summary>
        /// Shown as a button with the UAC shield.
        /// </summary>
        public bool RequireAdminRight { get; set; }
    }
}
