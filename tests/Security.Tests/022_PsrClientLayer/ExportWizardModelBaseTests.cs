using System;
using System.Collections.Generic;
using System.Text;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class ExportWizardModelBaseTests
    {
        private sealed class ListWriter : ExportWizardModelBase<JalrotorContainer, ListFilter>
        {
            public override string ExportFilesDescription => "";
            public override string ExportTaskName => "";
            protected override JalrotorEntityObjectType[] EntityObjectTypes => null;
            protected override int GetCount(ListFilter listFilter) => 0;
            protected override void RunCsvExport(IList<JalrotorContainer> items, ProgressTask task) { }
            public override void RefreshPreview() { }

            public string Write(params string[] values)
            {
                var sb = new StringBuilder();
                for (var i = 0; i < values.Length; i++)
                    WriteProperty(sb, values[i], i == 0, i == values.Length - 1);
                return sb.ToString();
            }
        }

        [Fact]
        public void AQuotedLastListElementIsClosedBeforeTheListEnds()
        {
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            try
            {
                Assert.Equal("﴾a֏\"b\"\\\"c\"﴿", new ListWriter().Write("a", "b\"c"));
            }
            finally
            {
                CurrentSession.OnSessionIdRequest = previousRequest;
            }
        }
    }
}
