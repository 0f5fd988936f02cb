/*
 * Fixed reading-area defaults: a size of 280 by 280, and -1 as the value named for NaN.
 */
using DevExpress.Xpf.Ribbon;

namespace PsrOfflineWpfClient.Base
{
    public class ConstReadingArea
    {
        public const int DefaultHeight = 280;
        public const int DefaultWidth = 280;
        public const int DefaultNaNValue = -1;
    }
}
