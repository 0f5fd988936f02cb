/*
 * Wraps the reset-importance filter object of a discovered account source for binding. Its display
 * text is the localized name of its ResetImportance value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDiscoveredAccountSourceResetImportanceBinding :
        ListFilterObjectBinding<ListFilterObjectDiscoveredAccountSourceResetImportance>
    {
        /// <summary>
        /// Implicit conversion lets the service object be assigned straight to this binding type.
        /// Each conversion builds a new binding instance.
        /// </summary>
        public static implicit operator ListFilterObjectDiscoveredAccountSourceResetImportanceBinding
            (ListFilterObjectDiscoveredAccountSourceResetImportance accountSourceResetImportance)
        {
            return new ListFilterObjectDiscoveredAccountSourceResetImportanceBinding(accountSourceResetImportance);
        }

        public ListFilterObjectDiscoveredAccountSourceResetImportanceBinding(
            ListFilterObjectDiscoveredAccountSourceResetImportance accountSourceResetImportance) : base(
            accountSourceResetImportance)
        {
            // This is null-tolerant: a null argument gets an empty display text. A non-null one
            // uses the name of its ResetImportance value as the resource key in the filter view
            // resources.
            DisplayText = accountSourceResetImportance == null
                ? string.Empty
                : LanguageHelper.GetStringResourceByName(accountSourceResetImportance.ResetImportance.ToString(),
                    typeof(ListFilterViewResource));
        }
    }
}
