/*
 * Chooses the editor or viewer template for a container item field from its
 * JalrotorContainerItemType. The item may arrive either as a ContainerItemBinding or as a raw
 * JalrotorContainerItem; the raw case is wrapped in a binding built with the current client
 * session id, so one switch handles both. Several field types share the text and password
 * templates, and types with no mapping fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrWpfClient.Wpf.Selector
{
    public class ContainerItemContentTemplateSelector : DataTemplateSelector
    {
        #region Properties

        /// <summary>
        /// The ten template properties are assigned from outside, typically in XAML; any left unset
        /// makes its cases return null.
        /// </summary>
        public DataTemplate ContainerItemTextContentTemplate { get; set; }
        public DataTemplate ContainerItemMemoContentTemplate { get; set; }
        public DataTemplate ContainerItemCheckContentTemplate { get; set; }
        public DataTemplate ContainerItemDateContentTemplate { get; set; }
        public DataTemplate ContainerItemDecimalContentTemplate { get; set; }
        public DataTemplate ContainerItemIntContentTemplate { get; set; }
        public DataTemplate ContainerItemHeaderContentTemplate { get; set; }
        public DataTemplate ContainerItemListContentTemplate { get; set; }
        public DataTemplate ContainerItemPasswordContentTemplate { get; set; }
        public DataTemplate ContainerItemOtpContentTemplate { get; set; }


        #endregion

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var containerItemBinding = item as ContainerItemBinding;

            if (containerItemBinding == null)
            {
                // Items that are neither a binding nor a raw container item get no template.
                var containerItem = item as JalrotorContainerItem;
                if (containerItem == null)
                {
                    return null;
                }
                // The wrapper lives only for this call and is read just for its item type;
                // App.Client must be set here, since its SessionId is read.
                containerItemBinding = new ContainerItemBinding(App.Client.SessionId, containerItem);
            }

            switch (containerItemBinding.ContainerItem.ContainerItemType)
            {
                // User names, URLs and plain text all render with the text template.
                case JalrotorContainerItemType.ContainerItemUserName:
                case JalrotorContainerItemType.ContainerItemUrl:
                case JalrotorContainerItemType.ContainerItemText:
                case JalrotorContainerItemType.ContainerItemHostName:
                case JalrotorContainerItemType.ContainerItemEmail:
                // Host names, e-mail addresses, IPs and phone numbers use the plain text template too.
                case JalrotorContainerItemType.ContainerItemIp:
                case JalrotorContainerItemType.ContainerItemPhone:
                    return ContainerItemTextContentTemplate;

                // Password and password memo fields share one template.
                case JalrotorContainerItemType.ContainerItemPassword:
                case JalrotorContainerItemType.ContainerItemPasswordMemo:
                    return ContainerItemPasswordContentTemplate;

                case JalrotorContainerItemType.ContainerItemCheck:
                    return ContainerItemCheckContentTemplate;

                case JalrotorContainerItemType.ContainerItemDate:
                    return ContainerItemDateContentTemplate;

                case JalrotorContainerItemType.ContainerItemDecimal:
                    return ContainerItemDecimalContentTemplate;

                case JalrotorContainerItemType.ContainerItemInt:
                    return ContainerItemIntContentTemplate;

                case JalrotorContainerItemType.ContainerItemMemo:
                    return ContainerItemMemoContentTemplate;

                case JalrotorContainerItemType.ContainerItemList:
                    return ContainerItemListContentTemplate;

                case JalrotorContainerItemType.ContainerItemHeader:
                    return ContainerItemHeaderContentTemplate;

                case JalrotorContainerItemType.ContainerItemOtp:
                    return ContainerItemOtpContentTemplate;

                // Any type not listed here uses the base selector, which returns null, so the
                // field shows no template.
                default:
                    return base.SelectTemplate(item, container);
            }
        }
        #endregion
    }
}
