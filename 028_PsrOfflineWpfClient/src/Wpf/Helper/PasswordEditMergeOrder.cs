/*
 * Merge-order numbers for the password editor, laid out under German headings as pages (Seite),
 * groups (Gruppen), items (Elemente) and sub-items. There are two pages, PagePassword at 30 and
 * PagePasswordItem at 60. Values step by ten, which leaves room for new entries in between.
 */
namespace PsrOfflineWpfClient.Wpf.Helper
{
    public static class PasswordEditMergeOrder
    {
        // Seite
        public const int PagePassword = 30;

        // Gruppen
        public const int GroupPassword = 10;

        // Elemente
        public const int ItemPasswordChangeReadonly = 20;
        /// <summary>
        /// In the password group the items run ChangeReadonly 20, Close 30 and ItemDecrypt 50, with
        /// 40 left free.
        /// </summary>
        public const int ItemPasswordClose = 30;
        public const int ItemPasswordItemDecrypt = 50;

        // Gruppen
        public const int GroupEdit = 10;

        // Elemente
        public const int ItemPasswordSave = 10;
        public const int ItemPasswordDiscard = 40;

        // Gruppen
        public const int GroupActions = 20;

        // Elemente
        public const int ItemCopy = 30;

        // Gruppen
        public const int GroupClipboard = 30;
        /// <summary>
        /// GroupPassword and GroupEdit both use 10, so their value alone gives them no order;
        /// Actions 20, Clipboard 30, Start 40 and Items 60 follow.
        /// </summary>
        public const int GroupStart = 40;
        public const int GroupItems = 60;

        // Elemente
        public const int ItemFormularItemNew = 10;
        /// <summary>
        /// New and Url share 10, as do the three sub-items below, so these values do not order them
        /// against each other.
        /// </summary>
        public const int ItemFormularItemUrl = 10;

        // Unter-Elemente
        public const int ItemFormularItemMemo = 10;
        public const int ItemFormularItemEdit = 10;
        public const int ItemFormularItemDelete = 10;

        // Gruppen
        public const int GroupExtra = 100;

        // Elemente
        public const int ItemContainerInfoConfig = 10;
        /// <summary>
        /// At 100, GroupExtra is higher than every other group value here.
        /// </summary>
        public const int ItemStartApplication = 20;

        // Seite
        public const int PagePasswordItem = 60;

        // Gruppen
        public const int GroupPasswordItemActions = 10;

        // Elemente
        public const int ItemPasswordItemCopyClipboard = 10;

        // Gruppen
        public const int GroupPasswordItemMove = 20;

        // Elemente
        public const int ItemPasswordItemMoveUp = 10;
        public const int ItemPasswordItemMoveDown = 20;

        // Gruppen
        public const int GroupItemType = 30;
    }
}
