using System;
using System.Collections.Generic;
using PelreTec.Structure;
using PsrSsoClient.Helper;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrSsoClient
{
    public class OfflineToOnlineConvertersTests
    {
        [Fact]
        public void ContainerWithBaseAndItemsBecomesServiceContainer()
        {
            var otp = new OmContainerItem(OmContainerItem.OmContainerItemType.ContainerItemOtp)
            {
                Name = "Code", ValueMemo = "memo", EntityState = OmEntityWithStringId.EntityStates.Deleted,
                ContainerItemDescHighlightType = OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightError
            };
            var container = new OmContainer
            {
                Name = "Mail", ContainerType = OmContainerBase.OmContainerType.ContainerFormular,
                BaseContainer = new OmContainer { Name = "Form" }, Items = new List<OmContainerItem> { otp, null }
            };

            JalrotorContainer converted = OfflineToOnlineConverters.ConvertOfflineContainer(container);

            Assert.Equal("Form", converted.BaseContainer.Name);
            Assert.Null(converted.BaseContainer.BaseContainer);
            Assert.Equal(JalrotorContainerType.ContainerFormular, converted.ContainerType);
            Assert.Equal(2, converted.Items.Count);
            Assert.Null(converted.Items[1]);
            JalrotorContainerItem item = converted.Items[0];
            Assert.Equal(JalrotorContainerItemType.ContainerItemOtp, item.ContainerItemType);
            Assert.Equal(JalrotorEntityState.Deleted, item.EntityState);
            Assert.Equal(MtoContainerItemDescHighlight.ContainerItemDescHighlightError, item.ContainerItemDescHighlightType);
            Assert.Equal("memo", item.ValueHash);
            Assert.Throws<ArgumentOutOfRangeException>(() =>
                OfflineToOnlineConverters.ConvertOfflineContainerItemType(OmContainerItem.OmContainerItemType.ContainerItemHtml));
        }
    }
}
