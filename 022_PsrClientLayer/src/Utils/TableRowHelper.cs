/*
 * Builds a table row with one empty cell per column, recording the row's data type and, when
 * given, its container type.
 */
namespace PsrClientLayer.Utils
{
    using System;
    using System.Collections.Generic;
    using QuaveVia.PsrService;

    public class TableRowHelper
    {
        public TableRowHelper(Type dataType, List<TableColumnHelper> columns, JalrotorContainerType containerType)
        {
            DataType = dataType;
            ContainerType = containerType;
            CellItems = new List<TableCellHelper>();
            InitializeTableRows(columns);
        }

        /// <summary>
        /// Leaves ContainerType null.
        /// </summary>
        public TableRowHelper(Type dataType, List<TableColumnHelper> columns)
        {
            DataType = dataType;
            CellItems = new List<TableCellHelper>();
            InitializeTableRows(columns);
        }

        private void InitializeTableRows(IEnumerable<TableColumnHelper> columns)
        {
            foreach ( TableColumnHelper tableColumnHelper in columns )
            {
                // Each cell takes the column's Value as its ColumnName, so cells follow column
                // order; the cell's own Value stays unset.
                CellItems.Add(new TableCellHelper(tableColumnHelper.Value));
            }
        }

        public Type DataType { get; set; }

        public JalrotorContainerType? ContainerType { get; set; }

        public List<TableCellHelper> CellItems { get; set; }
    }
}
