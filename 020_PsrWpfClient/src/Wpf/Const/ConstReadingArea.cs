/*
 * Reading-area defaults of 280 by 280 and a DefaultNaNValue of -1.
 */
namespace PsrWpfClient.Wpf.Const
{
    public static class ConstReadingArea
    {
        public const int DefaultHeight = 280;
        public const int DefaultWidth = 280;

        public const int DefaultNaNValue = -1;
    }
}
