/*
 * A table cell named after its column; Value stays null until assigned.
 */
namespace PsrClientLayer.Utils
{
    public class TableCellHelper : TableBaseHelper
    {
        public TableCellHelper(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; set; }

        public string Value { get; set; }
    }
}
