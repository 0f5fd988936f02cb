using System;
using DevExpress.Mvvm;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// The saved filters of a module: lists their names and loads the selected one into the
    /// module's filter pane, which then applies it.
    /// </summary>
    public class ListFilterManagementViewModel : PsrViewModelBase
    {
        private readonly ListFilterViewModel _listFilterViewModel;
        private DelegateCommand _loadSelectedFilterCommand;

        public ListFilterManagementViewModel(ListFilterViewModel listFilterViewModel, ModuleType moduleType)
        {
            _listFilterViewModel = listFilterViewModel;
            Model = new ListFilterManagementModel(moduleType);
        }

        public ListFilterManagementModel Model { get; }

        public DelegateCommand LoadSelectedFilterCommand =>
            _loadSelectedFilterCommand ??= new DelegateCommand(LoadSelectedFilter, () => Model.SelectedListFilterName != null, true);

        public async void Initialize()
        {
            try
            {
                var names = await Model.LoadAsync(Model.LoadFilterNameList);
                Model.ListFilterNames.Clear();
                if (names != null)
                    Model.ListFilterNames.AddRange(names);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        private void LoadSelectedFilter()
        {
            var filter = Model.GetSavedFilter(Model.SelectedListFilterName?.FilterName);
            if (filter == null)
                return;
            _listFilterViewModel.Model.Filter = filter;
            _listFilterViewModel.ApplyFilter();
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
