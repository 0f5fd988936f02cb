/*
 * Gives access to a ListView, lets columns be added from bindings and holds a header row.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.Wpf.Services
{
    public interface IListViewService
    {
        ListView GetListView();
        void AddColumns(ObservableCollection<ListViewColumnBinding> listViewData);
        ListViewColumnBinding HeaderRow { get; set; }
    }
}
