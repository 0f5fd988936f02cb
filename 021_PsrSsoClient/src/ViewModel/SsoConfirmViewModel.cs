namespace PsrSsoClient.ViewModel
{
    /// <summary>
    /// A question with an optional check box; the check box shows only when it has a text.
    /// </summary>
    public class SsoConfirmViewModel
    {
        public SsoConfirmViewModel(string title, string message, string optionalCheckboxText)
        {
            Title = title;
            Message = message;
            CheckboxText = optionalCheckboxText;
        }

        public string Title { get; }
        public string Message { get; }
        public string CheckboxText { get; }
        public bool ShowCheckbox => !string.IsNullOrEmpty(CheckboxText);
        public bool IsChecked { get; set; }
    }
}
