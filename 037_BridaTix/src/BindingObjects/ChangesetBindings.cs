/*
 * Holds a changeset's category, number and information as plain strings; setting them raises no
 * change notifications.
 */
using DevExpress.Mvvm;

namespace BridaTix.BindingObjects
{
    public class ChangesetBindings : BindableBase
    {
        public ChangesetBindings() { }

        public string Category { get; set; }
        public string ChangesetInformations { get; set; }
        public string ChangesetNumber { get; set; }
    }
}
