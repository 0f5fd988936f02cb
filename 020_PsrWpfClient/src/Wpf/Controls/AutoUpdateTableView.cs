/*
 * A DevExpress table view that commits each cell edit as soon as its value changes, by calling
 * PostEditor from the CellValueChanging handler.
 */
using DevExpress.Xpf.Grid;

namespace PsrWpfClient.Wpf.Controls
{
    public class AutoUpdateTableView : TableView
    {
        public AutoUpdateTableView()
        {
            CellValueChanging += AutoUpdateTableView_CellValueChanging;
        }

        private static void AutoUpdateTableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Value == e.OldValue) return;
            (sender as TableView)?.PostEditor();
        }
    }
}
