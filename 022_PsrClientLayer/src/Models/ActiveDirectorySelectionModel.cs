using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Browsing and choosing the Active Directory objects of one profile for an import: the tree
    /// of the directory (children loaded on demand), a search list, and the checked objects.
    /// onError gets load errors, checkStateChanged runs whenever an object is (un)checked or synced.
    /// </summary>
    public class ActiveDirectorySelectionModel : PsrModelBase, IActiveDirectoryOperations
    {
        private readonly Action<Exception> _onError;
        private readonly Action _checkStateChanged;
        private readonly List<ActiveDirectoryBindingObject> _loadedEntries = new List<ActiveDirectoryBindingObject>();
        private JalrotorActiveDirectoryProfile _selectedActiveDirectoryProfile;
        private bool _isSearchAreaVisible;
        private bool _activeDirectorySyncAfterImport;

        public ActiveDirectorySelectionModel(ActiveDirectoryImportModule importModule, Action<Exception> onError, Action checkStateChanged)
        {
            ImportModule = importModule;
            _onError = onError;
            _checkStateChanged = checkStateChanged;
        }

        public ActiveDirectoryImportModule ImportModule { get; }

        public AddRangeObservableCollection<JalrotorActiveDirectoryProfile> ActiveDirectoryProfiles { get; } = new AddRangeObservableCollection<JalrotorActiveDirectoryProfile>();

        public AddRangeObservableCollection<ActiveDirectoryBindingObject> ActiveDirectoryEntries { get; } = new AddRangeObservableCollection<ActiveDirectoryBindingObject>();

        public AddRangeObservableCollection<ActiveDirectoryBindingObject> SearchEntries { get; } = new AddRangeObservableCollection<ActiveDirectoryBindingObject>();

        /// <summary>
        /// The entries selected (highlighted) in the tree or the search list.
        /// </summary>
        public AddRangeObservableCollection<ActiveDirectoryBindingObject> SelectedActiveDirectoryEntriesOfAll { get; } = new AddRangeObservableCollection<ActiveDirectoryBindingObject>();

        public JalrotorActiveDirectoryProfile SelectedActiveDirectoryProfile
        {
            get => _selectedActiveDirectoryProfile;
            set => SetProperty(ref _selectedActiveDirectoryProfile, value);
        }

        public bool IsSearchAreaVisible { get => _isSearchAreaVisible; set => SetProperty(ref _isSearchAreaVisible, value); }

        public bool ActiveDirectorySyncAfterImport
        {
            get => _activeDirectorySyncAfterImport;
            set
            {
                SetProperty(ref _activeDirectorySyncAfterImport, value);
                Session.OptionHandler.ActiveDirectorySyncAfterImport = value;
            }
        }

        /// <summary>
        /// Loaded objects that are not checked but lie below a checked one: the import leaves them out.
        /// </summary>
        public IEnumerable<Guid> ExcludeActiveDirectoryObjects
        {
            get
            {
                var checkedGuids = new HashSet<Guid>(_loadedEntries.Where(e => e.ImportObject.IsChecked).Select(e => e.ImportObject.DirectoryObject.ObjectGuid));
                return _loadedEntries.Where(e => !e.ImportObject.IsChecked && e.HierarchicalGuids.Any(g => g != e.ImportObject.DirectoryObject.ObjectGuid && checkedGuids.Contains(g)))
                    .Select(e => e.ImportObject.DirectoryObject.ObjectGuid).Distinct().ToList();
            }
        }

        public IEnumerable<JalrotorActiveDirectoryProfile> GetActiveDirectoryProfileList(ListFilter filter) => Session.ActiveDirectoryHandler.GetActiveDirectoryProfileList(filter);

        public bool InitializeOption()
        {
            _activeDirectorySyncAfterImport = Session.OptionHandler.ActiveDirectorySyncAfterImport ?? false;
            OnPropertyChanged(nameof(ActiveDirectorySyncAfterImport));
            return _activeDirectorySyncAfterImport;
        }

        public bool CheckLicenseLightUsers() => Session.OrganisationUnitHandler.LicenseAllowsLightClientUsers();

        /// <summary>
        /// Loads the root objects of the selected profile again; keepSearch leaves the search list.
        /// </summary>
        public void ReloadAll(Action finished, bool keepSearch)
        {
            ClearEntries(ActiveDirectoryEntries, false);
            if (!keepSearch)
                ClearEntries(SearchEntries, true);
            SelectedActiveDirectoryEntriesOfAll.Clear();
            var profile = SelectedActiveDirectoryProfile;
            if (profile == null)
            {
                finished?.Invoke();
                return;
            }

            LoadAsync(() => Session.ActiveDirectoryHandler.GetActiveDirectoryRootElements(profile.Id))
                .ContinueWith(t =>
                {
                    if (t.Exception != null)
                        _onError?.Invoke(t.Exception.GetBaseException());
                    else
                        RunOnUiThread(() => ActiveDirectoryEntries.AddRange(t.Result.Select(o => CreateEntry(false, o, new List<Guid>()))));
                    finished?.Invoke();
                });
        }

        /// <summary>
        /// Loads the children of an entry once.
        /// </summary>
        public void LoadChildren(ActiveDirectoryBindingObject parent)
        {
            if (parent.Children != null && parent.Children.Count > 0 || SelectedActiveDirectoryProfile == null)
                return;
            try
            {
                var children = Session.ActiveDirectoryHandler.GetActiveDirectoryChildren(SelectedActiveDirectoryProfile.Id, parent.ImportObject.DirectoryObject);
                parent.Children = children.Select(o => CreateEntry(parent.IsSearchTreeObject, o, parent.HierarchicalGuids.ToList())).ToList();
            }
            catch (Exception ex)
            {
                _onError?.Invoke(ex);
            }
        }

        public async Task Search(string searchText)
        {
            ClearEntries(SearchEntries, true);
            var profile = SelectedActiveDirectoryProfile;
            if (profile == null)
                return;
            var found = await LoadAsync(() => Session.ActiveDirectoryHandler.GetActiveDirectoryElementList(profile.Id, null, searchText, true));
            SearchEntries.AddRange(found.Select(o => CreateEntry(true, o, new List<Guid>())));
        }

        public void ChangeSelectionOfChildren(bool isChecked)
        {
            foreach (var entry in SelectedActiveDirectoryEntriesOfAll.ToList())
            {
                LoadChildren(entry);
                foreach (var child in entry.Children ?? new List<ActiveDirectoryBindingObject>())
                    child.ImportObject.IsChecked = isChecked;
            }
        }

        public void ChangeCheckStateOfAllSelectedObjects()
        {
            foreach (var entry in SelectedActiveDirectoryEntriesOfAll.ToList())
                entry.ImportObject.IsChecked = !entry.ImportObject.IsChecked;
        }

        public bool IsAnyItemCheckedOrSynced() => _loadedEntries.Any(e => e.ImportObject.IsChecked || e.ImportObject.Sync);

        public List<JalrotorActiveDirectoryObject> GetImportObjects()
            => _loadedEntries.Where(e => e.ImportObject.IsChecked).Select(e => e.ImportObject.DirectoryObject)
                .GroupBy(o => o.ObjectGuid).Select(g => g.First()).ToList();

        public void CheckStateChanged(ActiveDirectoryImportObject importObject) => _checkStateChanged?.Invoke();

        public void SyncStateChanged(ActiveDirectoryImportObject importObject) => _checkStateChanged?.Invoke();

        private ActiveDirectoryBindingObject CreateEntry(bool isSearchTreeObject, JalrotorActiveDirectoryObject directoryObject, List<Guid> parentGuids)
        {
            parentGuids.Add(directoryObject.ObjectGuid);
            var entry = new ActiveDirectoryBindingObject(isSearchTreeObject, new ActiveDirectoryImportObject(directoryObject, this), parentGuids);
            _loadedEntries.Add(entry);
            return entry;
        }

        private void ClearEntries(ICollection<ActiveDirectoryBindingObject> entries, bool searchEntries)
        {
            _loadedEntries.RemoveAll(e => e.IsSearchTreeObject == searchEntries);
            entries.Clear();
        }
    }
}
