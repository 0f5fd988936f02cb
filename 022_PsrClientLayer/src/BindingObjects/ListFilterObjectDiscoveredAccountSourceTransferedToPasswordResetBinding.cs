/*
 * Wraps the transferred-to-password-reset filter object of a discovered account source for
 * binding. Its display text is a single fixed checkbox label.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding :
        ListFilterObjectBinding<ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset>
    {
        /// <summary>
        /// Implicit conversion from the service filter object. Each use builds a new binding.
        /// </summary>
        public static implicit operator ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding
            (ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset transferedToPasswordReset)
        {
            return new ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding(
                transferedToPasswordReset);
        }

        public ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding(
            ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset transferedToPasswordReset) : base(
            transferedToPasswordReset)
        {
            // The label does not depend on the filter object's values, so every instance shows the
            // same password-reset checkbox text.
            DisplayText = ListFilterViewResource.TransferedToPasswordResetCheckboxText;
        }
    }
}
