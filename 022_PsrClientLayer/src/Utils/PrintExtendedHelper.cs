/*
 * Wraps a list of PrintExtendedItemHelper entries for callers to fill and read.
 */
using System.Collections.Generic;

namespace PsrClientLayer.Utils
{
    public class PrintExtendedHelper
    {
        #region constructors

        public PrintExtendedHelper()
        {
            // Starts empty so Add works at once, though the public setter can still replace it.
            Items = new List<PrintExtendedItemHelper>();
        }

        #endregion constructors

        #region properties

        public List<PrintExtendedItemHelper> Items { get; set; }

        #endregion properties
    }
}
