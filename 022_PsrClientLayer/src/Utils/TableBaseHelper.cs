/*
 * Holds the font and colors shared by table helper classes.
 */
using System.Drawing;

namespace PsrClientLayer.Utils
{
    public class TableBaseHelper
    {
        public Font Font { get; set; }

        public Color ForeGroundColor { get; set; }

        public Color BackgroundColor { get; set; }
    }
}
