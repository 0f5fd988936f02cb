using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Filter pane of a module: loads the module's stored filter into the ListFilterModel and applies
    /// it (the model hands the filter to the module's callback).
    /// </summary>
    public class ListFilterViewModel : PsrViewModelBase
    {
        private bool _isEnabled = true;
        private DelegateCommand _applyFilterCommand;

        public ListFilterViewModel(IBaseModuleActions moduleActions, string header, Action<ListFilter, IList<Guid>, bool> filterChanged,
            bool IncludeParentOrganisationUnitButtonIsVisible, ModuleType EntityModuleType)
        {
            ModuleActions = moduleActions;
            Header = header;
            this.IncludeParentOrganisationUnitButtonIsVisible = IncludeParentOrganisationUnitButtonIsVisible;
            this.EntityModuleType = EntityModuleType;
            Model = new ListFilterModel(filterChanged);
        }

        public IBaseModuleActions ModuleActions { get; }

        public string Header { get; }

        public bool IncludeParentOrganisationUnitButtonIsVisible { get; }

        public ModuleType EntityModuleType { get; }

        public ListFilterModel Model { get; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (SetProperty(ref _isEnabled, value, () => IsEnabled))
                    ApplyFilterCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ApplyFilterCommand => _applyFilterCommand ??= new DelegateCommand(() => ApplyFilter(), () => IsEnabled);

        /// <summary>
        /// Loads the stored (or, with defaultFilter, the default) filter of Model.FilterType, so
        /// FilterType must be set first; when none is stored and useDefaultWhenNoneStored is set, the
        /// default one is taken. loadedFinished runs afterwards, also after a failed load.
        /// </summary>
        public async void Initialize(Action loadedFinished, bool defaultFilter, bool useDefaultWhenNoneStored = false)
        {
            try
            {
                Model.IsLoading = true;
                var filter = await Model.LoadAsync(() => Model.GetFilterByType(defaultFilter));
                if (filter == null && useDefaultWhenNoneStored && !defaultFilter)
                    filter = await Model.LoadAsync(() => Model.GetFilterByType(true));
                Model.Filter = filter;
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
            finally
            {
                Model.IsLoading = false;
            }

            loadedFinished?.Invoke();
        }

        public void ApplyFilter(bool newTab = false)
        {
            if (newTab)
                Model.OpenInTabChecked = true;
            Model.ApplyFilter();
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
