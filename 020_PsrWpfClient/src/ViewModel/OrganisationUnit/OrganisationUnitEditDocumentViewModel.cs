using System;
using System.Windows.Media;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Ribbon;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Notifications;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Editor tab of an organisation unit: read-only until Edit, written back by Save, reset by Discard.
    /// </summary>
    public abstract class OrganisationUnitEditDocumentViewModel<T, TModel> : OrganisationUnitEditViewModel<T>, IDocumentBase
        where T : JalrotorOrganisationUnit
        where TModel : OrganisationUnitModel<T>
    {
        protected OrganisationUnitEditDocumentViewModel(TModel model, IDocumentOperations documentOperations) : base(model, documentOperations)
        {
            Model = model;
            UserCanWrite = IsNewOrganisationUnit || Model.OrganisationUnit.CheckRights(App.Client.SessionId, QuaveVia.PsrService.Rights.RightWrite);
        }

        public TModel Model { get; }

        public ImageSource TabImage => null;

        public string DocumentId => Model.OrganisationUnit?.Id.ToString();

        public bool Prepare() => true;

        public void ActiveChanged(bool isActive)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            DataHeaderViewModel.ChangeData(Model.OrganisationUnit);
            DataFooterViewModel.ChangeData(Model.OrganisationUnit);
        }

        public override void Refresh() => Initialize();

        protected override void Edit()
        {
            Model.EditOrganisationUnit();
            IsOrganisationUnitChanged = true;
        }

        protected override void Save()
        {
            try
            {
                Model.SaveOrganisationUnit();
                IsOrganisationUnitChanged = false;
                Rename(Model.OrganisationUnit.DataName(), Model.OrganisationUnit.DataName());
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        [PsrRibbonItem("GroupRights", nameof(Notify), "ImageNotificationMulti", 1)]
        protected override void Notify()
        {
            using (var wnd = new WpfUiWindowDialogService())
            using (var notifyTriggerConfigVM = new NotificationConfigViewModel(saved => wnd.Close(), Model.OrganisationUnit))
            {
                if (notifyTriggerConfigVM.NotifyTriggerBindings.Count == 0)
                    return;

                wnd.ShowDialog(NotifyTriggerConfigViewResource.Notifications, notifyTriggerConfigVM, OptionWpfHelper.ApplicationUiScale, notifyTriggerConfigVM.NotificationDialogOptions);
            }
        }

        protected override void DisposeOuViewModel()
        {
        }
    }
}
