using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class FormularImportWizardModelTests
    {
        private class Wizard : FormularImportWizardModel
        {
            public JalrotorContainer Read(IDictionary<string, string> row) => AssignData(row);
        }

        [Fact]
        public void ListFieldOptionsAreReadAsExportedWithoutLoadedPolicies()
        {
            // One list field as the formular export writes it: 26 values, the options nested, with a
            // policy id.
            const string listBegin = "\uFD3E", listEnd = "\uFD3F", listSeparator = "\u058F";
            var fields = new[]
            {
                "Colour", "ContainerItemList", "False", "", "False", Guid.Empty.ToString(), "ContainerItemDescHighlightNone", "",
                listBegin + "red" + listSeparator + "green" + listEnd, "False", "0", "0", Guid.NewGuid().ToString(), "False", "0", "0", "", "False", Guid.Empty.ToString(),
                DateTime.Now.ToString(), "", "", "", "", "", ""
            };
            // The wizard's constructor fills collections of WPF-typed bindings, which Mono can't
            // load; reading a row needs none of them, and no policy list is loaded.
            var wizard = (Wizard)FormatterServices.GetUninitializedObject(typeof(Wizard));
            var container = wizard.Read(new Dictionary<string, string>
            {
                { nameof(JalrotorContainer.Name), "Car" },
                { nameof(JalrotorContainer.Items), listBegin + string.Join(listSeparator, fields) + listEnd }
            });

            var item = container.Items.Single();
            Assert.Equal(new[] { "red", "green" }, item.ListItems);
            Assert.Null(item.PolicyId);
        }
    }
}
