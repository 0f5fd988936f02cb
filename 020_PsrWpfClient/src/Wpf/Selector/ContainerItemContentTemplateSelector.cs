using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrWpfClient.Wpf.Selector
{
    public class ContainerItemContentTemplateSelector : DataTemplateSelector
    {
        #region Properties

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

            // Raw service items are accepted too. Each is wrapped in a binding for the current
            // session, only so its type can be read.
            if (containerItemBinding == null)
            {
                var containerItem = item as JalrotorContainerItem;
                if (containerItem == null)
                {
                    return null;
                }
                // This requires App.Client to be set. The wrapper is built for this call only and
                // is not stored.
                containerItemBinding = new ContainerItemBinding(App.Client.SessionId, containerItem);
            }

            switch (containerItemBinding.ContainerItem.ContainerItemType)
            {
                case JalrotorContainerItemType.classic_username:
                case JalrotorContainerItemType.classic_url:
                case JalrotorContainerItemType.classic_text_small:
                case JalrotorContainerItemType.classic_text_large:
                case JalrotorContainerItemType.web_username:
                // The super hidden web password uses the plain text template, unlike the password
                // types below.
                case JalrotorContainerItemType.web_password_super_hidden:
                case JalrotorContainerItemType.web_url:
                    return ContainerItemTextContentTemplate;

                case JalrotorContainerItemType.classic_password:
                case JalrotorContainerItemType.web_password_hidden:
                    return ContainerItemPasswordContentTemplate;

                case JalrotorContainerItemType.classic_checkbox:
                    return ContainerItemCheckContentTemplate;

                case JalrotorContainerItemType.classic_calendary:
                    return ContainerItemDateContentTemplate;

                case JalrotorContainerItemType.web_decimal_formated:
                    return ContainerItemDecimalContentTemplate;

                case JalrotorContainerItemType.web_integer:
                    return ContainerItemIntContentTemplate;

                case JalrotorContainerItemType.classic_memo_large:
                    return ContainerItemMemoContentTemplate;

                case JalrotorContainerItemType.classic_list:
                    return ContainerItemListContentTemplate;

                case JalrotorContainerItemType.web_header:
                    return ContainerItemHeaderContentTemplate;

                case JalrotorContainerItemType.web_totp:
                    return ContainerItemOtpContentTemplate;

                default:
                    // Types not listed here fall back to the base selector, which returns null.
                    return base.SelectTemplate(item, container);
            }
        }
        #endregion
    }
}
