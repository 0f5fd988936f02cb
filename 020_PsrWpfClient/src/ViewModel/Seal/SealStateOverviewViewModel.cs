using System;
using DevExpress.Mvvm;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using BridaTix.Dialogs;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Seal
{
    /// <summary>
    /// Shows the state of a seal on one object: its members, their release reactions, and lets
    /// the user react to requests or remove the seal.
    /// </summary>
    public class SealStateOverviewViewModel : PsrViewModelBase
    {
        private readonly Action _close;

        public static DialogOptions DefaultDialogOptions => new DialogOptions(800, 600);

        public SealStateOverviewViewModel(Guid sealId, Guid dataId, Action close)
        {
            _close = close;
            Model = new SealStateOverviewModel(sealId, dataId);
            CloseCommand = new DelegateCommand(() => _close?.Invoke());
            SaveReactionCommand = new DelegateCommand<SealOverviewMemberBinding>(b => Run(() => Model.SaveRequestReaction(b)), Model.CanSaveReaction);
            DeleteSealDataCommand = new DelegateCommand<SealOverviewMemberBinding>(b => Run(() => Model.DeleteSealDataForLegitimate(b)), Model.CanDeleteSealData);
            DeleteSealCommand = new DelegateCommand(() => Run(() => { Model.DeleteSeal(); _close?.Invoke(); }));
            Run(Model.LoadData);
        }

        public SealStateOverviewModel Model { get; }

        public DelegateCommand CloseCommand { get; }

        public DelegateCommand<SealOverviewMemberBinding> SaveReactionCommand { get; }

        public DelegateCommand<SealOverviewMemberBinding> DeleteSealDataCommand { get; }

        public DelegateCommand DeleteSealCommand { get; }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            Model.Dispose();
        }
    }
}
