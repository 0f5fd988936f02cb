/*
 * Holds id and name entries offered for deletion together with the ones the user selected. The
 * constructor fills Items from the given list and starts SelectedItems empty.
 */
namespace TelneNia.Model
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using PelreTec.Structure;

    using Base;

    using Handler;

    public class MultiSelectDeleteModel : PsrModelBase
    {
        public MultiSelectDeleteModel(OmSessionId sessionId, List<MultiSelectDeleteDataBinding> items)
            : base(sessionId)
        {
            // The collection copies the list, so later changes to the list passed in do not appear
            // in Items.
            this.Items = new ObservableCollection<MultiSelectDeleteDataBinding>(items);
            this.SelectedItems = new ObservableCollection<MultiSelectDeleteDataBinding>();
        }

        public ObservableCollection<MultiSelectDeleteDataBinding> Items { get; }

        public ObservableCollection<MultiSelectDeleteDataBinding> SelectedItems { get; }
    }

    public class MultiSelectDeleteDataBinding
    {
        public MultiSelectDeleteDataBinding(System.Guid id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public System.Guid Id { get; set; }

        public string Name { get; set; }
    }
}
