namespace BridaTix.Dialogs
{
    /// <summary>
    /// A checkbox the dialog window shows beside its buttons.
    /// </summary>
    public class DialogCheckbox
    {
        public string Text { get; set; }

        public bool IsChecked { get; set; }
    }
}
