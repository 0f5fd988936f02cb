using System;
using System.Collections.Generic;
using System.Text;
using PsrClientLayer;
using PsrClientLayer.Handler;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ViewModel.Wizard;
using Xunit;

namespace Security.Tests.PsrWpfClient
{
    // The wizard itself (037's WizardPageHelper) and the CSV settings (022's ImportCsvModel) hold WPF
    // Visibility fields, which Mono can't load; the type page, the field page and the KeePass settings can.
    public class ImportWizardPagesTests
    {
        [Fact]
        public void FieldPageIsFinishedOnlyOnceEnteredAfterAFileIsChosen()
        {
            var handler = new ImportHandler();
            var typePage = new SelectImportTypeViewModel(handler) { ImportType = BaseImportModel.SupportedImportTypes.KeePass };
            var settings = new ImportKeepassViewModel(ImportStructureFormat.ImportStructureCsvKeePass, Encoding.UTF8);
            // The model asks for the session it belongs to; none is open here.
            var previousRequest = CurrentSession.OnSessionIdRequest;
            CurrentSession.OnSessionIdRequest = () => new SessionId(Guid.NewGuid().ToString());
            settings.Initialize();
            CurrentSession.OnSessionIdRequest = previousRequest;
            typePage.CurrentConfigViewModel = settings;
            var fieldPage = new WizardFieldAssignmentViewModel(handler);
            var finished = new List<bool>();
            fieldPage.FinishedAction = (page, ok) => finished.Add(ok);

            typePage.ImportFile = "export.xml";
            // What the wizard asks of the field page when the type page reports itself finished.
            fieldPage.CheckIfPageIsFinished();
            fieldPage.PageEnter(true);

            Assert.Equal(new[] { false, true }, finished);
        }
    }
}
