using System;
using System.Collections.Generic;
using JalneRio.DataConversion;
using JalneRio.Extensions;
using PelreTec.Structure;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.JalneRio
{
    public class ConversionTests
    {
        [Fact]
        public void ContainerWithItemsGoesToTheServiceAndBack()
        {
            var container = new OmContainer
            {
                Id = Guid.NewGuid(),
                Name = "Mail",
                Description = "Team mailbox",
                ContainerType = OmContainerBase.OmContainerType.ContainerPassword,
                TimeStamp = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local),
                Items = new List<OmContainerItem>
                {
                    new OmContainerItem(OmContainerItem.OmContainerItemType.ContainerItemText)
                    {
                        Id = Guid.NewGuid(), Name = "User", Value = "bob",
                        ContainerItemDescHighlightType = OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightWarning,
                    },
                    new OmContainerItem(OmContainerItem.OmContainerItemType.ContainerItemMemo)
                    {
                        Id = Guid.NewGuid(), Name = "Notes", Value = "Long no", ValueMemo = "Long notes", Position = 1,
                    },
                },
            };

            JalrotorContainer sent = container.Convert();

            Assert.Equal(JalrotorContainerType.ContainerPassword, sent.ContainerType);
            Assert.Equal("Team mailbox", sent.Description);
            Assert.Equal(JalrotorContainerItemType.ContainerItemMemo, sent.Items[1].ContainerItemType);
            // A memo sends its full text from ValueMemo.
            Assert.Equal("Long notes", sent.Items[1].Value);
            Assert.Equal(MtoContainerItemDescHighlight.ContainerItemDescHighlightWarning, sent.Items[0].ContainerItemDescHighlightType);

            OmContainer back = sent.Convert();

            Assert.Equal(container.TimeStamp, back.TimeStamp);
            Assert.Equal("bob", back.Items[0].Value);
            Assert.Equal(OmContainerItem.OmContainerItemDescHighlight.ContainerItemDescHighlightWarning, back.Items[0].ContainerItemDescHighlightType);
            Assert.Equal(OmContainerItem.OmContainerItemType.ContainerItemMemo, back.Items[1].ContainerItemType);
            Assert.Equal("Long notes", back.Items[1].ValueMemo);
            Assert.Null(back.Items[1].Value);
        }

        [Fact]
        public void ApplicationTypeAndOptionsKeepTheirKind()
        {
            var application = new OmApplication { Id = Guid.NewGuid(), ApplicationType = OmApplication.OmApplicationType.JalrotorApplicationWeb };
            Assert.Equal(JalrotorApplicationType.MtoApplicationWeb, application.Convert().ApplicationType);
            Assert.Equal(OmApplication.OmApplicationType.JalrotorApplicationWeb, application.Convert().Convert().ApplicationType);

            var option = new MtoOptionIntegerExt { Id = Guid.NewGuid(), Name = "Len", Group = JalrotorOptionGroup.OptionGroupUserRights, ValueInteger = 5, ValueMinInteger = 1, ValueMaxInteger = 9 };
            OmOption stored = option.GetOption();
            Assert.Equal(OmOptionTypes.OmOptionIntegerExt, stored.OptionType);
            var sentBack = (MtoOptionIntegerExt)stored.GetOption();
            Assert.Equal(new[] { 5, 1, 9 }, new[] { sentBack.ValueInteger, sentBack.ValueMinInteger, sentBack.ValueMaxInteger });
            Assert.Equal(JalrotorOptionGroup.OptionGroupUserRights, sentBack.Group);
        }
    }
}
