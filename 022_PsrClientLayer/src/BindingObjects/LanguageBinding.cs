using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// A language the client can be shown in.
    /// </summary>
    public class LanguageBinding
    {
        public LanguageBinding(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }

        public override string ToString() => Culture.NativeName;

        /// <summary>
        /// The languages the client's texts exist in: German and English.
        /// </summary>
        public static IEnumerable<LanguageBinding> GetAllAvailableLanguages()
        {
            return new[] { "de-DE", "en-US" }.Select(name => new LanguageBinding(new CultureInfo(name)));
        }
    }
}
