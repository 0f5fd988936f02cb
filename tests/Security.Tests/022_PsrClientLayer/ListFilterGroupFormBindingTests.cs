using System;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ListFilterGroupFormBindingTests
    {
        [Fact]
        public void AFormGroupWithoutFormFiltersGivesAnEmptyList()
        {
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                var binding = new ListFilterGroupFormBinding(new ListFilterGroupForm());
                Assert.Empty(binding.ObjectFormBindings);
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
