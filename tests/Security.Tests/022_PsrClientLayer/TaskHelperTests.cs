using System;
using PsrClientLayer.Utils;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class TaskHelperTests
    {
        [Fact]
        public void FailingPageThrowsToTheCallerWithItsCause()
        {
            var ex = Assert.ThrowsAny<Exception>(() => TaskHelper.BuildListPagedAsync<int>(10, 5, (page, size) =>
            {
                if (page == 1) throw new InvalidOperationException("page failed");
                return new[] { page };
            }));
            Assert.IsType<InvalidOperationException>(ex.InnerException);
        }
    }
}
