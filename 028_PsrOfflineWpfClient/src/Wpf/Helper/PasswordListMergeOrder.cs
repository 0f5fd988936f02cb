/*
 * Merge-order numbers for the password list: a start page at 10 and a view page at 40. Each page
 * has its groups and items, and the reading area also has sub-items, mostly in steps of ten.
 */
namespace PsrOfflineWpfClient.Wpf.Helper
{
    public static class PasswordListMergeOrder
    {
        // Seite
        public const int PageStart = 10;

        // Gruppen
        public const int GroupNew = 10;
        public const int GroupActions = 20;
        public const int GroupRights = 30;
        public const int GroupClipboard = 40;
        public const int GroupStart = 50;
        /// <summary>
        /// GroupExtras reuses 10, the same value as GroupNew.
        /// </summary>
        public const int GroupExtras = 10;

        // Elemente
        public const int ItemNew = 10;
        public const int ItemOpen = 20;
        public const int ItemDelete = 30;
        public const int ItemDecrypt = 40;

        // Elemente
        public const int ItemCopy = 10;
        public const int ItemMove = 20;
        public const int ItemFavorite = 30;
        public const int ItemQuickView = 40;

        // Elemente
        public const int ItemRights = 10;
        /// <summary>
        /// The clipboard gallery, the start gallery and start application all use 10.
        /// </summary>
        public const int ItemClipboardGallery = 10;
        public const int ItemStartGallery = 10;
        public const int ItemStartApplication = 10;

        // Seite
        public const int PageView = 40;

        // Gruppen
        public const int GroupRefresh = 10;
        public const int GroupList = 20;
        public const int GroupLayout = 30;

        // Elemente
        public const int ItemRefresh = 10;
        public const int ItemResetGridOptions = 10;
        public const int ItemReadingArea = 10;

        // Unter-Elemente

        public const int SubItemReadingRight = 10;
        /// <summary>
        /// The reading-area choices order as right 10, bottom 20 and off 30.
        /// </summary>
        public const int SubItemReadingBottom = 20;
        public const int SubItemReadingOff = 30;
    }
}
