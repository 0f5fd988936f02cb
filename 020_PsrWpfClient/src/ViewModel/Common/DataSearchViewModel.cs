using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using BridaTix.Dialogs;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using QuaveVia.PsrService;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Search dialog for data objects of the given types; the chosen objects are handed to the
    /// apply action.
    /// </summary>
    public class DataSearchViewModel : PsrViewModelBase
    {
        private readonly List<JalrotorEntityObjectType> _entityObjectTypes;
        private readonly Action<IEnumerable<JalrotorData>> _applyAction;
        private PsrDelegateCommand _searchCommand;
        private PsrDelegateCommand _applyCommand;
        private string _searchText;

        public DataSearchViewModel(JalrotorEntityObjectType entityObjectType, Action<IEnumerable<JalrotorData>> applyAction,
            bool openInTab = false, bool showGroupSearch = true, bool searchImmediately = true)
            : this(new List<JalrotorEntityObjectType> { entityObjectType }, applyAction)
        {
            OpenInTab = openInTab;
            ShowGroupSearch = showGroupSearch;
            SearchImmediately = searchImmediately;
        }

        public DataSearchViewModel(List<JalrotorEntityObjectType> entityObjectTypes, Action<IEnumerable<JalrotorData>> applyAction,
            ListFilterType? listFilterType = null, bool apply = false, bool allowMultiSelect = false, bool hideWhenApply = false,
            bool allowActiveDirectoryObjects = true)
        {
            _entityObjectTypes = entityObjectTypes;
            _applyAction = applyAction;
            ListFilterType = listFilterType;
            Apply = apply;
            HideWhenApply = hideWhenApply;
            ShowGroupSearch = true;
            SearchImmediately = true;
            Model = new DataSearchModel(entityObjectTypes, allowMultiSelect, allowActiveDirectoryObjects);
        }

        public DataSearchModel Model { get; }

        public ListFilterType? ListFilterType { get; }

        public bool Apply { get; }

        public bool HideWhenApply { get; }

        public bool OpenInTab { get; }

        public bool ShowGroupSearch { get; }

        public bool SearchImmediately { get; }

        public bool ShowNewButton { get; private set; }

        public bool SearchExistingOnly { get; private set; }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value, () => SearchText);
        }

        public PsrDelegateCommand SearchCommand => _searchCommand ?? (_searchCommand = new PsrDelegateCommand(() => Search(SearchText)));

        public PsrDelegateCommand ApplyCommand => _applyCommand ?? (_applyCommand = new PsrDelegateCommand(ApplySelection));

        public static DialogOptions GetSearchDialogOptions()
        {
            return new DialogOptions(800, 600) { AllowResize = true };
        }

        /// <summary>
        /// Sets the search filter of the first type; <paramref name="searchExistingOnly"/> (default) offers no new object.
        /// </summary>
        public void Initialize(bool showNewButton = true, bool searchExistingOnly = true)
        {
            ShowNewButton = showNewButton;
            SearchExistingOnly = searchExistingOnly;
            Model.SearchListFilter = ListFilterHelper.CreateDefaultFilter(_entityObjectTypes.First());
        }

        public void Search(string searchValue = null)
        {
            try
            {
                Model.Search(searchValue);
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e);
            }
        }

        public void SetIgnoredApplicationTypes(IEnumerable<JalrotorApplicationType> applicationTypes)
        {
            Model.IgnoredApplicationTypes.Clear();
            Model.IgnoredApplicationTypes.AddRange(applicationTypes);
        }

        public void AddTemporaryData(JalrotorData data)
        {
            if (!Model.TemporaryDatas.Contains(data))
                Model.TemporaryDatas.Add(data);
        }

        public void RemoveTemporaryData(JalrotorData data)
        {
            Model.TemporaryDatas.Remove(data);
        }

        private void ApplySelection()
        {
            _applyAction?.Invoke(Model.SelectedDatas.Select(binding => binding.Data).ToList());
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
