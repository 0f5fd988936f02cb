/*
 * Describes one table column by its text and position, with a gray background by default.
 */
using System.Drawing;

namespace PsrClientLayer.Utils
{
    public class TableColumnHelper : TableBaseHelper
    {
        public TableColumnHelper(string value, int index)
        {
            Value = value;
            Index = index;
            BackgroundColor = Color.Gray;
        }

        public string Value { get; set; }
        public int Index { get; set; }
    }
}
