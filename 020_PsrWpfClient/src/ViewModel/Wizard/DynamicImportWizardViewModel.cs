using System;
using AlleLio.Language;
using PsrClientLayer.Base;
using BridaTix.Helpers;
using BridaTix.ViewModel;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Import wizard over an import model: choose the file (its columns are then read), then map
    /// the columns; finishedAction gets true when the user finished, false when cancelled.
    /// </summary>
    public class DynamicImportWizardViewModel : WizardViewModel
    {
        public DynamicImportWizardViewModel(IImportWizardModel model, Action<bool> finishedAction)
        {
            Model = model;
            AllPagesList.Add(new WizardPageHelper
            {
                Title = DynamicImportWizardViewResource.SettingsPageTitle,
                Desc = DynamicImportWizardViewResource.SettingsPageDesc,
                Content = new ModelWizardPage(model, () => model.DoesFileExists(model.ImportPath) && model.HasReadAccessToFile(model.ImportPath)),
                RequiredToFinish = true
            });
            AllPagesList.Add(new WizardPageHelper
            {
                Title = DynamicImportWizardViewResource.MappingsPageTitle,
                Desc = DynamicImportWizardViewResource.MappingsPageDesc,
                Content = new MappingsPage(model),
                RequiredPagesOk = new[] { new RequiredPages(0) },
                RequiredToFinish = true
            });
            Initialize(cancel => finishedAction?.Invoke(!cancel), true);
        }

        public IImportWizardModel Model { get; }

        /// <summary>
        /// Reads the file's columns when entered.
        /// </summary>
        private class MappingsPage : ModelWizardPage
        {
            public MappingsPage(IImportWizardModel model) : base(model, () => model.ParsedImportData.Count > 0)
            {
            }

            public override void PageEnter(bool fromPreviousPage)
            {
                ((IImportWizardModel)Model).LoadImportDataMappings(DynamicImportWizardViewResource.FallbackColumnHeaderNamePrefix);
                CheckIfPageIsFinished();
            }
        }
    }
}
