/*
 * Holds one printable cell: a field name and a text value, optionally tagged with a container item
 * type, plus the font and colours from its base class.
 */
namespace PsrClientLayer.Utils
{
    using QuaveVia.PsrService;

    public class PrintExtendedCellHelper : ExtendedBaseHelper
    {
        public PrintExtendedCellHelper(string fieldName, string value)
        {
            FieldName = fieldName;
            Value = value;
        }

        public PrintExtendedCellHelper(string fieldName, string value, JalrotorContainerItemType containerItemType)
        {
            FieldName = fieldName;
            Value = value;
            ContainerItemType = containerItemType;
        }

        public string FieldName { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Stays null when the two-argument constructor is used; only the three-argument
        /// constructor sets it.
        /// </summary>
        public JalrotorContainerItemType? ContainerItemType { get; set; }
    }

    /// <summary>
    /// Styling shared by print cells; the font and both colours keep their default values until a
    /// caller sets them.
    /// </summary>
    public class ExtendedBaseHelper
    {
        /// <summary>
        /// The font to print.
        /// </summary>
        public System.Drawing.Font Font { get; set; }

        /// <summary>
        /// The Foreground color.
        /// </summary>
        public System.Drawing.Color ForeGroundColor { get; set; }

        /// <summary>
        /// Background color of the cell.
        /// </summary>
        public System.Drawing.Color BackgroundColor { get; set; }
    }
}
