using System;
using PsrClientLayer.Base;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.ViewModel;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Export wizard over an export model: the page sets format and target folder; finishedAction
    /// gets true when the user finished, false when cancelled.
    /// </summary>
    public class ExportWizardViewModel : WizardViewModel
    {
        public static DialogOptions DialogOptions => new DialogOptions(810, 580);

        public ExportWizardViewModel(IExportWizardModel model, Action<bool> finishedAction)
        {
            Model = model;
            AllPagesList.Add(new WizardPageHelper
            {
                Title = model.ExportFilesDescription,
                Content = new ModelWizardPage(model, () => !string.IsNullOrEmpty(model.ExportPath) && model.DoesDirectoryExists(model.ExportPath) && model.HasWriteAccessToFolder(model.ExportPath)),
                RequiredToFinish = true
            });
            Initialize(cancel => finishedAction?.Invoke(!cancel), true);
        }

        public IExportWizardModel Model { get; }
    }
}
