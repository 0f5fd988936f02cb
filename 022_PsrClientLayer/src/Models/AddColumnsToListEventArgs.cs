/*
 * Event payload that passes a collection of list-view column bindings to handlers; the constructor
 * stores the given collection reference unchanged.
 */
using System;
using System.Collections.ObjectModel;
using PsrClientLayer.BindingObjects;

namespace PsrClientLayer.Models
{
    public class AddColumnsToListEventArgs : EventArgs
    {
        public AddColumnsToListEventArgs(ObservableCollection<ListViewColumnBinding> columnBindings)
        {
            ColumnBindings = columnBindings;
        }

        public ObservableCollection<ListViewColumnBinding> ColumnBindings { get; set; }
    }
}
