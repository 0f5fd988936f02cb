/*
 * Holds a table's columns and rows; both start as empty lists, so items can be added right away.
 */
using System.Collections.Generic;

namespace PsrClientLayer.Utils
{
    public class TableHelper
    {
        public TableHelper()
        {
            Columns = new List<TableColumnHelper>();
            Rows = new List<TableRowHelper>();
        }

        public List<TableColumnHelper> Columns { get; set; }

        public List<TableRowHelper> Rows { get; set; }
    }
}
