using System;
using PsrClientLayer.Singletons;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ProgressBehaviourFactoryTests
    {
        public class Row
        {
            public Guid ID { get; set; }
            public override string ToString() => "row";
        }

        [Fact]
        public void LoopErrorsNameTheItemAndItsGuidIdWhenTheTypeHasOne()
        {
            var row = new Row { ID = Guid.NewGuid() };
            var behaviour = ProgressBehaviourFactory.Initialize<Row>(null);
            Assert.Equal(row.ID, behaviour.DataIdSelector(row));
            Assert.Equal("row", behaviour.DataNameSelector(row));
            Assert.Equal("boom", behaviour.DataErrorSelector(row, new Exception("boom")));

            Assert.Equal(Guid.Empty, ProgressBehaviourFactory.Initialize<string>(null).DataIdSelector("x"));
        }
    }
}
