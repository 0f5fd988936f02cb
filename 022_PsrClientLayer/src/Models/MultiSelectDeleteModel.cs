/*
 * Holds the entries offered for a multi-select delete, plus an initially empty collection of the
 * picked ones; both are observable for view binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class MultiSelectDeleteModel : PsrModelBase
    {
        public MultiSelectDeleteModel(List<MultiSelectDeleteDataBinding> items)
        {
            // Copies the given list into a new collection, so later changes to the argument list
            // do not appear here.
            Items = new ObservableCollection<MultiSelectDeleteDataBinding>(items);
            SelectedItems = new ObservableCollection<MultiSelectDeleteDataBinding>();
        }

        public ObservableCollection<MultiSelectDeleteDataBinding> Items { get; }

        public ObservableCollection<MultiSelectDeleteDataBinding> SelectedItems { get; }
    }
}
