using System;
using System.Linq;
using AlleLio.Language;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.ViewModel.Wizard;

namespace PsrWpfClient.ViewModel.Seal
{
    /// <summary>
    /// Wizard to put a new seal on an object: the approving members first, then reason and
    /// settings. finishedAction gets (cancelled, model); the caller saves the seal.
    /// </summary>
    public class NewSealWizardViewModel : WizardViewModel
    {
        public NewSealWizardViewModel(JalrotorData sealObject, Action<bool, SealWizardModel> finishedAction)
        {
            Model = new SealWizardModel(sealObject);
            AllPagesList.Add(new WizardPageHelper
            {
                Title = SealWizardViewResource.MoreEyesPrinciplePageTitle,
                Desc = SealWizardViewResource.SealMoreEyesPrinciplePageDesc,
                Content = new ModelWizardPage(Model, () => Model.SealMembers.Any()),
                RequiredToFinish = true
            });
            AllPagesList.Add(new WizardPageHelper
            {
                Title = SealWizardViewResource.SealReasonTitle,
                Desc = SealWizardViewResource.SealReasonPageDesc,
                Content = new ModelWizardPage(Model, () => true),
                RequiredPagesOk = new[] { new RequiredPages(0) }
            });
            Initialize(cancel => finishedAction?.Invoke(cancel, Model), true);
        }

        public SealWizardModel Model { get; }
    }
}
