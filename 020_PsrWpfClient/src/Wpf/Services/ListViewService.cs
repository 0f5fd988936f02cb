/*
 * Builds GridView columns for a WPF ListView from rows of key/value pairs and exposes the rows, a
 * generated header row and the target ListView for binding. AddColumns stores the rows and hands
 * the first one to CreateColumns. CreateColumns picks the headers, records them as HeaderRow,
 * drops the first row if it held the headers, and then installs the new view. ListView must be set
 * before columns are created.
 */
using DevExpress.Mvvm.UI;
using PsrClientLayer.Annotations;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using AlleLio.Language;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace PsrWpfClient.Wpf.Services
{
    public class ListViewService : ServiceBase, IListViewService
    {
        #region - Members -
        /// <summary>
        /// Resource key looked up in Global to build generic headers when the data has no header
        /// row.
        /// </summary>
        public const string FieldName = "FieldName";
        private ObservableCollection<ListViewColumnBinding> _listViewData;
        private ListViewColumnBinding _headerRow;
        #endregion

        public ListView GetListView()
        {
            return ListView;
        }

        public void AddColumns(ObservableCollection<ListViewColumnBinding> listViewData)
        {
            var gridView = new GridView();
            // Null for an empty collection, which makes CreateColumns return without changing
            // HeaderRow or the view, although ListViewData is still replaced.
            var firstListViewRow = listViewData.FirstOrDefault();
            ListViewData = listViewData;

            CreateColumns(firstListViewRow, gridView);
        }

        public void CreateColumns(ListViewColumnBinding firstListViewRow, GridView gridView)
        {
            if (firstListViewRow == null)
            {
                return;
            }
            var index = 0;
            // Both the column count and the header decision come only from this first row.
            foreach (var item in firstListViewRow.ColumnArray)
            {
                var columnHeader = item.Value;
                if (!firstListViewRow.IsFirstRowHeader)
                {
                    // Generic header: the resource text followed by the 1-based column number, so
                    // the third column (index 2) ends in 3.
                    columnHeader = LanguageHelper.GetStringResourceByName(FieldName, typeof(Global)) + (index + 1);
                }

                // Binds cells by position, so index 2 reads ColumnArray[2].Value on every row.
                var bindingPath = $"ColumnArray[{index}].Value";
                gridView.Columns.Add(new GridViewColumn
                {
                    Header = columnHeader,
                    DisplayMemberBinding = new Binding(bindingPath)
                });

                index++;
            }

            var newHeaderRow = new ListViewColumnBinding {ColumnArray = new List<KeyValuePair<string, string>>()};
            foreach (var gridViewColumn in gridView.Columns)
            {
                // The key and the value of each pair are both the header text.
                newHeaderRow.ColumnArray.Add(new KeyValuePair<string, string>(gridViewColumn.Header.ToString(), gridViewColumn.Header.ToString()));
            }

            HeaderRow = newHeaderRow;

            if (firstListViewRow.IsFirstRowHeader)
            {
                // Runs only after the headers were taken from this row, and removes it from the
                // caller's own collection, since ListViewData refers to that same instance.
                ListViewData.RemoveAt(0);
            }

            ListView.View = gridView;
        }

        public static readonly DependencyProperty ListViewProperty = DependencyProperty.Register("ListView", typeof(ListView), typeof(ListViewService));

        public ObservableCollection<ListViewColumnBinding> ListViewData
        {
            get
            {
                return _listViewData;
            }
            set
            {
                _listViewData = value;
                OnPropertyChanged();
            }
        }

        public ListViewColumnBinding HeaderRow
        {
            get => _headerRow;
            set
            {
                _headerRow = value;
                OnPropertyChanged();
            }
        }

        public ListView ListView
        {
            get
            {
                return (ListView)GetValue(ListViewProperty);
            }
            set
            {
                SetValue(ListViewProperty, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
