using System.Collections.Generic;
using System.Linq;
using TelneNia.Handler;
using Xunit;

namespace Security.Tests.TelneNia
{
    /// <summary>
    /// The cells of the offline password table (ExpandoHandler.ContainerToExpandoList) that the grid sorts by.
    /// </summary>
    public class ExpandoHandlerTests
    {
        [Fact]
        public void NumberAndDateCellsSortAscending()
        {
            var numbers = new List<ExpandoIntObject> { new ExpandoIntObject { Value = "10" }, new ExpandoIntObject { Value = "3" }, new ExpandoIntObject { Value = "5" } };
            numbers.Sort((a, b) => a.CompareTo(b));
            var dates = new List<ExpandoDateObject> { new ExpandoDateObject { Value = "2021-03-01" }, new ExpandoDateObject { Value = "2020-01-05" } };
            dates.Sort((a, b) => a.CompareTo(b));

            Assert.Equal(new[] { "3", "5", "10" }, numbers.Select(n => n.Value));
            Assert.Equal(new[] { "2020-01-05", "2021-03-01" }, dates.Select(d => d.Value));
        }
    }
}
