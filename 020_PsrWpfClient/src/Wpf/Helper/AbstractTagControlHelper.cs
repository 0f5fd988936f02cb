using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Services;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Tag;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Windows;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Provides methods and logic for tag management and control.
    /// </summary>
    public abstract class AbstractTagControlHelper
    {
        #region Members

        /// <summary>
        /// All <see cref="TagBinding"/> items that are available in the database.
        /// </summary>
        private readonly TagListModel _tagListModel;

        /// <summary>
        /// The view model for tag management list.
        /// </summary>
        private TagListViewModel _tagManagementListViewModel;

        /// <summary>
        /// User defined tags that are persisted in memory only.
        /// </summary>
        private readonly List<JalrotorTag> _inMemoryTags;

        /// <summary>
        /// Constant Key for the <see cref="MemoryCache"/> object.
        /// </summary>
        private const string AllTagsKey = "AllTags";

        /// <summary>
        /// Represents how the tag cache is persistent.
        /// </summary>
        private const double CacheExpiration = 10;

        /// <summary>
        /// The cache object.
        /// </summary>
        private readonly MemoryCache _allTagsCache;

        /// <summary>
        /// UI ribbon service.
        /// </summary>
        private readonly IRibbonService _ribbonService;

        #endregion Members


        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected AbstractTagControlHelper()
        {
            // Each helper instance owns its own model, in-memory list and cache, so nothing is
            // shared between instances.
            _tagListModel = new TagListModel();
            _inMemoryTags = new List<JalrotorTag>();
            // A named MemoryCache keeps its own resources; the instance is never disposed in the
            // code shown.
            _allTagsCache = new MemoryCache("AllTagsCache");
            // Read once at construction, so RibbonService reflects the module active at that
            // moment and can be null.
            _ribbonService = GetRibbonService();
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Returns all tag items.
        /// </summary>
        /// <returns></returns>
        public abstract IList GetTagItemsToWorkWith();

        /// <summary>
        /// Reinitialises the tag cache.
        /// </summary>
        private IList<JalrotorTag> ReInitCache()
        {
            // Snapshot of the model at this moment; tags added later are missed by searches until
            // the entry expires.
            var tmpTags = _tagListModel.TagsList.Values.Select(b => b.Tag).ToList();
            // Add keeps an existing entry, so this only stores when the key is absent; the entry
            // drops 10 seconds after storing.
            _allTagsCache.Add(AllTagsKey, tmpTags, new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration) });
            return tmpTags;
        }

        /// <summary>
        /// Gets the ribbon service.
        /// </summary>
        /// <returns></returns>
        private static IRibbonService GetRibbonService()
        {
            // Null when there is no main window, its DataContext is not a MainWindowViewModel, or
            // no module is active.
            return (Application.Current.MainWindow?.DataContext as MainWindowViewModel)?.GetActiveModuleViewModel()?.RibbonService;
        }

        /// <summary>
        /// Creates a new <see cref="TagBinding"/> entry for the given string
        /// unless one already exists with the given <paramref name="tagName"/>.
        /// </summary>
        /// <param name="tagName">Name to add as new tag.</param>
        public object AddNewTagItemByName(string tagName)
        {
            // Failures are shown to the user and turned into a null result, so callers must handle
            // null.
            try
            {
                return _tagListModel.AddNewTag(tagName)?.Tag;
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }

            return null;
        }

        /// <summary>
        /// Creates a new <see cref="TagBinding"/> entry for the given <paramref name="tagItem"/>.
        /// unless one already exists with the given <see cref="JalrotorTag"/> value.
        /// </summary>
        /// <param name="tagItem">Tag to add as new tag.</param>
        public object AddNewTagForInMemoryTag(object tagItem)
        {
            // Only the name, description and colour are passed on; the Id of the in-memory tag is
            // not used.
            if (!(tagItem is JalrotorTag))
                return null;

            var casted = (JalrotorTag)tagItem;

            return _tagListModel.AddNewTag(casted.Name, casted.Description, casted.Color)?.Tag;
        }

        /// <summary>
        /// Returns the crresponding <see cref="TagBinding"/> entry inside the <see cref="_tagListModel"/>.
        /// </summary>
        /// <param name="tagId">Identification guid.</param>
        /// <param name="tagName">Name of the tag.</param>
        private TagBinding GetExistingTag(Guid tagId, string tagName)
        {
            // An empty model skips both lookups.
            if (_tagListModel.TagsList.Count == 0)
                return null;

            // Lookup by Id first, then by name ignoring case, so a tag without a stored Id can
            // still be found by name.
            this._tagListModel.TagsList.TryGetValue(tagId, out TagBinding binding);

            if (binding == null)
            {
                binding = _tagListModel.TagsList.Values.FirstOrDefault(t => string.Equals(t.Tag.Name, tagName, StringComparison.CurrentCultureIgnoreCase));
            }

            return binding;
        }

        /// <summary>
        /// Decrements the usage of an existing tag item.
        /// </summary>
        /// <param name="tagItem">Tag item to work with.</param>
        public void DecrementUsage(object tagItem)
        {
            if (!(tagItem is JalrotorTag))
                return;

            var casted = (JalrotorTag)tagItem;

            // Tags not found in the model are ignored.
            GetExistingTag(casted.Id, casted.Name)?.DecremetUsage();
        }

        /// <summary>
        /// Opens the tag management dialog.
        /// </summary>
        /// <returns>A list containing <see cref="JalrotorTag"/>.</returns>
        public IList OpenTagManagement(bool takeSelectedTags)
        {
            // Filled only from the dialog callback; stays empty when the dialog is closed without
            // a selection.
            var selectedTags = new List<JalrotorTag>();

            using (var dialogService = new WpfUiWindowDialogService())
            {
                // Runs while ShowDialog is still open, so the view model fields are read before
                // the using block disposes it.
                Action<bool> doAfterChooseAction = itemsSelected =>
                {
                    dialogService.Close();

                    if (itemsSelected)
                    {
                        foreach (var tag in _tagManagementListViewModel.SelectedTags)
                        {
                            selectedTags.Add(tag.Value.Tag);
                        }
                    }
                };

                using (_tagManagementListViewModel = new TagListViewModel(doAfterChooseAction, takeSelectedTags))
                {
                    // Blocks until the dialog closes; the 800 by 600 size is the starting size,
                    // and the user may resize.
                    dialogService.ShowDialog(TagEditControlResource.AllTags, _tagManagementListViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(800, 600) { AllowResize = true });
                }
            }

            return selectedTags;
        }

        /// <summary>
        /// Determines whether the current specified tag items are equal.
        /// </summary>
        /// <param name="firstTagItem">The first tag item to compare.</param>
        /// <param name="secondTagName">The string to compare.</param>
        public bool TagItemNameEquals(object firstTagItem, string secondTagName)
        {
            // A non-JalrotorTag first item always compares unequal, even when the name matches.
            if (!(firstTagItem is JalrotorTag goupValue))
                return false;

            return string.Equals(goupValue.Name, secondTagName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Determines whether the current specified tag items are equal.
        /// </summary>
        /// <param name="firstTagItem">The first tag item to compare.</param>
        /// <param name="secondTagItem">The second tag item to compare.</param>
        public bool TagItemNameEquals(object firstTagItem, object secondTagItem)
        {
            // Both items must be JalrotorTag, otherwise false.
            if (!(firstTagItem is JalrotorTag) || !(secondTagItem is JalrotorTag))
                return false;

            return TagItemNameEquals(firstTagItem, ((JalrotorTag)secondTagItem).Name);
        }

        /// <summary>
        /// Returns whether the current tag details are already stored inside the database.
        /// </summary>
        /// <param name="tagItem">Tag item to work with.</param>
        public bool IsNewTag(object tagItem)
        {
            if (!(tagItem is JalrotorTag))
                return false;

            var casted = (JalrotorTag)tagItem;

            // A tag is new exactly when its Id is Guid.Empty, which is what CreateNewInMemoryItem
            // leaves.
            return casted.Id == Guid.Empty;
        }

        /// <summary>
        /// Search for tags which contains the <paramref name="searchString"/> inside and return a maximum of 100 items.
        /// </summary>
        /// <param name="searchString">Text to search for.</param>
        /// <param name="searchMode">Depending on the selected mode, check whether the name starts or contains text at any position.</param>
        public IList SearchTags(string searchString, SearchMode searchMode)
        {
            // A missing or expired entry rebuilds the cache from the model.
            if (!(_allTagsCache.Get(AllTagsKey) is List<JalrotorTag> allTags))
            {
                allTags = (List<JalrotorTag>)ReInitCache();
                // A null result falls back to an empty list.
                if (allTags == null)
                    return new List<JalrotorTag>();
            }

            switch (searchMode)
            {
                case SearchMode.StartsWith:
                    // Each mode returns at most 100 matches; Match can still return several only
                    // if names differ just by case.
                    return allTags.Where(t => t.Name.StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)).Take(100).ToList();

                case SearchMode.Full:
                    return allTags.Where(t => t.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) != -1).Take(100).ToList();

                case SearchMode.Exact:
                    return allTags.Where(t => t.Name.Equals(searchString, StringComparison.CurrentCultureIgnoreCase)).Take(100).ToList();
            }

            // Unknown search modes return an empty list.
            return new List<JalrotorTag>();
        }

        /// <summary>
        /// Updates a tag item.
        /// </summary>
        /// <param name="tagItem">Tag item to work with.</param>
        public void UpdateTagList(object tagItem)
        {
            if (!(tagItem is JalrotorTag))
                return;

            _tagListModel.UpdateTagList((JalrotorTag)tagItem);
        }

        /// <summary>
        /// Changes the description of the given tag item inside an edit dialog.
        /// </summary>
        /// <param name="tagItem">Tag item to work with.</param>
        public object ChangeDescriptionInDialog(object tagItem)
        {
            if (!(tagItem is JalrotorTag))
                return null;

            var descriptionEdit = new DevExpress.Xpf.Editors.TextEdit
            {
                Width = 500,
                Text = ((JalrotorTag)tagItem).Description,
                Style = Application.Current.FindResource("TextEditMemoStyle") as Style
            };

            // Focus is requested before the dialog shows the editor, when it is not yet in a
            // visible tree.
            descriptionEdit.Focus();

            var result = JalrotorMessageBoxHelper.ShowDialog(TagEditControlResource.ChangeDescription, MessageBoxButton.OKCancel, descriptionEdit);
            // Only OK changes the description and marks the tag changed; Cancel leaves it as it
            // was.
            if (result == true)
            {
                ((JalrotorTag)tagItem).Description = descriptionEdit.Text;
                ((JalrotorTag)tagItem).HasChanged = true;
            }

            // Returns the same instance that was passed in, changed or not.
            return (JalrotorTag)tagItem;
        }

        /// <summary>
        /// Creates a new tag item with the given <paramref name="tagName"/>.
        /// </summary>
        /// <param name="tagName">Name of the new tag item.</param>
        /// <returns>Created tag item. Null if creation is not possible.</returns>
        public object CreateNewInMemoryItem(string tagName)
        {
            // The Id stays Guid.Empty, so IsNewTag reports this tag as new; colour 0 is the
            // default.
            return new JalrotorTag { Name = tagName, Description = string.Empty, Color = 0 };
        }

        /// <summary>
        /// Adds the given tag item as in memory tag.
        /// </summary>
        /// <param name="tagItem">Tag item to add.</param>
        public void AddInMemoryItem(object tagItem)
        {
            if (!(tagItem is JalrotorTag))
                return;

            // No duplicate check; the same tag added twice is saved twice.
            _inMemoryTags.Add((JalrotorTag)tagItem);
        }

        /// <summary>
        /// Removes the given item from in memory list.
        /// </summary>
        /// <param name="tagItem">Item to remove.</param>
        public void RemoveInMemoryItem(object tagItem)
        {
            if (!(tagItem is JalrotorTag))
                return;

            _inMemoryTags.Remove((JalrotorTag)tagItem);
        }

        /// <summary>
        /// Gets the tag color of tag item as int.
        /// </summary>
        /// <param name="tagItem">tag item to work with.</param>
        public int GetTagColor(object tagItem)
        {
            // Non-JalrotorTag items report colour 0, the same as a new tag.
            return (tagItem as JalrotorTag)?.Color ?? 0;
        }

        /// <summary>
        /// Sets the tag color for the given tag item.
        /// </summary>
        /// <param name="tagItem">Tag item to work with.</param>
        /// <param name="colorValue">The new color value.</param>
        public void SetTagColor(object tagItem, int colorValue)
        {
            if (!(tagItem is JalrotorTag))
                return;

            ((JalrotorTag)tagItem).Color = colorValue;
            ((JalrotorTag)tagItem).HasChanged = true;
        }

        /// <summary>
        /// Saves the in memory items in <see cref="_inMemoryTags"/> to database.
        /// </summary>
        public IList SaveInMemoryItems()
        {
            var resultList = new List<JalrotorTag>();

            foreach (var tag in _inMemoryTags)
            {
                var binding = _tagListModel.AddNewTag(tag.Name, tag.Description, tag.Color);
                var result = binding?.Tag;

                if (result != null)
                    resultList.Add(result);
            }

            // The list is cleared even for tags that failed to save, so those are dropped.
            _inMemoryTags.Clear();

            return resultList;
        }

        /// <summary>
        /// Returns whether to show the tag management button or not.
        /// </summary>
        public Task<bool> ShowTagManagementButton()
        {
            // The task is returned already completed, so awaiting it finishes at once.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Gets the UI ribbon service.
        /// </summary>
        public IRibbonService RibbonService
        {
            get { return _ribbonService; }
        }

        #endregion Public methods
    }
}
