/*
 * Defines the actions a container item's menu can run, each taking the item it acts on. Seven
 * actions, rights, edit, delete, move up, move down, seal and hidden entry, have a matching
 * ...Enabled query returning bool; the other eight, such as clipboard copy, email, phone, QR code
 * and large password, have none.
 */
using PsrClientLayer.BindingObjects;

namespace PsrClientLayer.Interfaces
{
    public interface IContainerItemMenu
    {
        void ItemRights(ContainerItemBinding item);
        bool ItemRightsEnabled(ContainerItemBinding item);
        void ItemEdit(ContainerItemBinding item);
        bool ItemEditEnabled(ContainerItemBinding item);
        void ItemDelete(ContainerItemBinding item);
        bool ItemDeleteEnabled(ContainerItemBinding item);
        void ItemCopyClipboard(ContainerItemBinding item);
        void ItemMoveUp(ContainerItemBinding item);
        bool ItemMoveUpEnabled(ContainerItemBinding item);
        void ItemMoveDown(ContainerItemBinding item);
        bool ItemMoveDownEnabled(ContainerItemBinding item);
        void ItemOnScreenKeyboard(ContainerItemBinding item);
        void ItemSeal(ContainerItemBinding item);
        bool ItemSealEnabled(ContainerItemBinding item);
        void ItemHiddenEntry(ContainerItemBinding item);
        bool ItemHiddenEntryEnabled(ContainerItemBinding item);
        /// <summary>
        /// Unlike the other actions, opening a URL also takes a browser path string.
        /// </summary>
        void ItemOpenUrl(ContainerItemBinding item, string browserPath);
        void ItemSendEmail(ContainerItemBinding item);
        void ItemCallPhone(ContainerItemBinding item);
        void ItemExternalLink(ContainerItemBinding item);
        void ShowQrCode(ContainerItemBinding item);
        void ShowLargePassword(ContainerItemBinding item);
    }
}
