using System;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ExternalLinkHelperTests
    {
        [Fact]
        public void LinkWithOnePairHasNoSecondTargetLeftFromAnEarlierLink()
        {
            try
            {
                var id = Guid.NewGuid();
                Assert.True(ExternalLinkHelper.ParseExternalLink(ExternalLinkHelper.CreateExternalLink(ExternalLinkTypes.Password, Guid.NewGuid(), ExternalLinkTypes.Document, Guid.NewGuid())));
                Assert.True(ExternalLinkHelper.ParseExternalLink(ExternalLinkHelper.CreateExternalLink(ExternalLinkTypes.Rdp, id)));

                Assert.Equal(ExternalLinkTypes.Rdp, ExternalLinkHelper.ParsedType);
                Assert.Equal(id, ExternalLinkHelper.ParsedId);
                Assert.Null(ExternalLinkHelper.ParsedType2);
                Assert.Null(ExternalLinkHelper.ParsedId2);
            }
            finally
            {
                ExternalLinkHelper.ResetProtocolMessage();
            }
        }
    }
}
