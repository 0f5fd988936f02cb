/*
 * Wraps a credential-check-result filter object for binding. It shows the localized name of its
 * Result enum member.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectCredentialCheckResultBinding :
        ListFilterObjectBinding<ListFilterObjectCredentialCheckResult>
    {
        public static implicit operator ListFilterObjectCredentialCheckResultBinding(
            ListFilterObjectCredentialCheckResult result)
        {
            return new ListFilterObjectCredentialCheckResultBinding(result);
        }

        public ListFilterObjectCredentialCheckResultBinding(ListFilterObjectCredentialCheckResult result)
            : base(result)
        {
            // A null result gets an empty display text and no resource lookup. Otherwise the name
            // of the Result member is the resource key.
            DisplayText = result == null
                ? string.Empty
                : LanguageHelper.GetStringResourceByName(result.Result.ToString(), typeof(ListFilterViewResource));
        }
    }
}
