using System;
using System.Collections.Generic;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ListFilterModelTests
    {
        [Fact]
        public void FilterWithoutGroupsIsAppliedWithNoUnitIds()
        {
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                IList<Guid> appliedIds = null;
                var model = new ListFilterModel((filter, ids, openInTab) => appliedIds = ids);

                model.ApplyFilter(new ListFilter());

                Assert.Empty(appliedIds);
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
