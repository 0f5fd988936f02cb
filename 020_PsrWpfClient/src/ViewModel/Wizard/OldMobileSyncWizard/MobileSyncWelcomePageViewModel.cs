/*
 * Welcome page of the old mobile sync wizard, where the user chooses file or server sync and sets
 * the export filter. Model changes raised through SyncWelcomePagePropertyChanged re-check
 * completion, and IsFileSync changes are also passed to the constructor's callback. The filter
 * command opens a filter window and stores the result in the model only through its success
 * callback. The page counts as complete once ExportFilter is non-null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Interfaces;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.ViewModel.Wizard.OldMobileSyncWizard
{
    public class MobileSyncWelcomePageViewModel : ViewModelBase, IBaseWizardPage
    {
        /// <summary>
        /// May be null; it is invoked with a null check.
        /// </summary>
        private Action<bool> _isFileSyncChanged;

        private OldMobileSyncModel _model;
        private DelegateCommand _setExportFilterCommand;

        public MobileSyncWelcomePageViewModel(OldMobileSyncModel model, Action<bool> isFileSyncChanged)
        {
            Model = model;
            Model.SyncWelcomePagePropertyChanged += OnModelPropertyChanged;
            _isFileSyncChanged = isFileSyncChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(Model.IsFileSync))
            {
                _isFileSyncChanged?.Invoke(Model.IsFileSync);
            }

            CheckIfPageIsFinished();
        }


        public OldMobileSyncModel Model
        {
            get => _model;
            set => SetProperty(ref _model, value, () => Model);
        }

        public DelegateCommand SetExportFilterCommand =>
            _setExportFilterCommand ?? (_setExportFilterCommand = new DelegateCommand(SetExportFilter));

        private void SetExportFilter()
        {
            // The window starts from the result of CopyListFilter, or from a new
            // ContainerListFilter when that returns null.
            ContainerListFilter filter = _model.ExportFilter.CopyListFilter<ContainerListFilter>();

            if (filter == null)
            {
                filter = new ContainerListFilter();
            }

            Func<ListFilter, System.Threading.Tasks.Task> successAction = newFilter =>
            {
                // The model's filter is replaced only here, and the result is cast to
                // ContainerListFilter.
                _model.ExportFilter = (ContainerListFilter)newFilter;
                return System.Threading.Tasks.Task.CompletedTask;
            };

            // 330 by 620 is both the starting size and the minimum size, so resizing cannot shrink
            // the window below it.
            var filterViewOptions = new BridaTix.Dialogs.DialogOptions(330, 620)
            {
                AllowResize = true,
                WindowStyle = WindowStyle.ToolWindow,
                MinWidth = 330,
                MinHeight = 620
            };

            FilterWindowHelper.ShowFilter(filter, OldMobileSyncWizardViewResource.ConfigureExportFilter, successAction,
                filterViewOptions);
        }


        public void Dispose() { }

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        public void PageEnter(bool fromPreviousPage) { }

        public void PageLeave(bool goToPreviousPage) { }

        /// <summary>
        /// PageEnter does nothing, so completion is re-evaluated only on model changes or when the
        /// wizard calls this method.
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            bool isFinished = _model.ExportFilter != null;
            FinishedAction?.Invoke(this, isFinished);
        }
    }
}
