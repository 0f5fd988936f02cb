namespace BridaTix.BindingObjects
{
    public class PasswordBoxQualityTexts
    {
        /// <summary>
        /// The three labels are fixed at construction, so a language change needs a new instance.
        /// </summary>
        public PasswordBoxQualityTexts(string weakText, string goodText, string veryGoodText)
        {
            PasswordWeakText = weakText;
            PasswordGoodText = goodText;
            PasswordVeryGoodText = veryGoodText;
        }

        /// <summary>
        /// Get the translated quality weak text.
        /// </summary>
        public string PasswordWeakText { get; }

        /// <summary>
        /// Get the translated quality good text.
        /// </summary>
        public string PasswordGoodText { get; }

        /// <summary>
        /// Get the translated quality very good text.
        /// </summary>
        public string PasswordVeryGoodText { get; }
    }
}
