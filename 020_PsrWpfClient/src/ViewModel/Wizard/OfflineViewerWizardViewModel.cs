using System;
using PsrClientLayer.Models;
using BridaTix.Helpers;
using BridaTix.ViewModel;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Wizard for an offline viewer export: settings, filter, finish. finishedAction gets whether
    /// the user cancelled and the model to export with.
    /// </summary>
    public class OfflineViewerWizardViewModel : WizardViewModel
    {
        public OfflineViewerWizardViewModel(Action<bool, OfflineViewerModel> finishedAction)
        {
            Model = new OfflineViewerModel();
            AllPagesList.Add(new WizardPageHelper { Content = new OfflineViewerWizardSettingsPage(Model), RequiredToFinish = true });
            AllPagesList.Add(new WizardPageHelper { Content = new OfflineViewerWizardFilterPage(Model), RequiredToFinish = true });
            AllPagesList.Add(new WizardPageHelper { Content = new OfflineViewerWizardFinishPage(Model, null) });
            Initialize(cancel => finishedAction?.Invoke(cancel, Model), false);
        }

        public OfflineViewerModel Model { get; }
    }
}
