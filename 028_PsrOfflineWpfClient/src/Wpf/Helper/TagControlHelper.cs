/*
 * Supplies the tag editor's operations for tags, backed by a TagListModel bound to the current
 * session. Tags the user types can be persisted at once, or held in an in-memory list until
 * SaveInMemoryItems stores them all and empties the list. Searches read a snapshot of all tag
 * objects kept in a MemoryCache that expires ten seconds after it is built. Item arguments arrive
 * as object; anything that is not an OmTag is ignored or yields null, false or 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Editors;
using TelneNia.BindingObjects;
using TelneNia.Model;
using TelneNia.Singletons;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Tag;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Services;
using static PsrOfflineWpfClient.Wpf.Utils.OptionWpfHelper;

namespace PsrOfflineWpfClient.Wpf.Helper
{
    public class TagControlHelper : ITagActions
    {
        /// <summary>
        /// Tag references of the edited data; GetTagItemsToWorkWith resolves them to tag objects. A
        /// null list makes that method return null.
        /// </summary>
        private readonly List<OmDataTag> _dataTags;
        private readonly TagListModel _tagListModel;
        /// <summary>
        /// Replaced on every OpenTagManagement call and read after its dialog closes.
        /// </summary>
        private TagListViewModel _tagManagementListViewModel;

        /// <summary>
        /// Tags created by the user but not yet stored. SaveInMemoryItems adds them through the
        /// model and then clears this list.
        /// </summary>
        private readonly List<OmTag> _inMemoryTags;

        #region Cache properties

        /// <summary>
        /// Lifetime in seconds of the cached tag snapshot, applied as an absolute expiration.
        /// </summary>
        private const double CacheExpiration = 10;
        /// <summary>
        /// Each helper owns its own named cache, which holds at most the single "AllTags" entry.
        /// </summary>
        private readonly MemoryCache _allTagsCache;

        #endregion

        public TagControlHelper(List<OmDataTag> dataTags)
        {
            _dataTags = dataTags;
            _tagListModel = new TagListModel(App.Client.SessionId);

            _inMemoryTags = new List<OmTag>();

            #region Init cache

            _allTagsCache = new MemoryCache("AllTagsCache");

            #endregion

            RibbonService = new DummyRibbonService();
        }

        /// <summary>
        /// Takes a list snapshot of the tag objects in the model and caches it until now + 10 s. A
        /// tag added at time t is therefore missed by searches until the snapshot built before t
        /// expires. MemoryCache.Add does not replace an existing entry; this is only called after
        /// Get returned nothing.
        /// </summary>
        private IList<OmTag> ReInitCache()
        {
            var tags = _tagListModel.TagsList.Values.Select(b => b.Tag).ToList();

            var policy = new CacheItemPolicy
            {
                AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(CacheExpiration),
            };

            _allTagsCache.Add("AllTags", tags, policy);
            return tags;
        }

        public IRibbonService RibbonService { get; }

        /// <summary>
        /// Persists the tag at once and counts one usage for it. Any exception is shown to the user
        /// through ExceptionNotificationHelper, and null is returned instead of propagating.
        /// </summary>
        public object AddNewTagItemByName(string tagName)
        {
            try
            {
                var addedTag = _tagListModel.AddNewTag(tagName);

                if (addedTag?.Tag != null)
                {
                    addedTag.IncremetUsage();
                }

                return addedTag?.Tag;
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }

            return null;
        }

        public object AddNewTagForInMemoryTag(object tagItem)
        {
            // Unlike AddNewTagItemByName, this neither increments usage nor catches exceptions.
            return !(tagItem is OmTag inMemoryTag) ? null : _tagListModel.AddNewTag(inMemoryTag.Name, inMemoryTag.Description, inMemoryTag.Color)?.Tag;
        }

        /// <summary>
        /// Gets the existing tag based on tagId or by tagName.
        /// </summary>
        /// <param name="tagId">The tag identifier.</param>
        /// <param name="tagName">Name of the tag.</param>
        private TagBinding GetExistingTag(Guid tagId, string tagName)
        {
            // An empty model has nothing to match, so null is returned without a lookup.
            if (_tagListModel.TagsList.Count == 0)
            {
                return null;
            }

            // The lookup by id comes first. If that misses, the first tag whose name matches
            // case-insensitively under the current culture is used, so a renamed id or a new
            // Guid.Empty tag can still match by name.
            _tagListModel.TagsList.TryGetValue(tagId, out var existingTagBinding);

            return existingTagBinding
                   ?? _tagListModel.TagsList.Values.FirstOrDefault(t => string.Equals(t.Tag.Name, tagName, StringComparison.CurrentCultureIgnoreCase));
        }

        public void DecrementUsage(object tagItem)
        {
            if (!(tagItem is OmTag tag))
            {
                return;
            }
            var existing = GetExistingTag(tag.Id, tag.Name);

            if (existing != null)
            {
                // Decrements the binding found above, whether it was matched by id or by name.
                existing.DecremetUsage();
            }
        }

        /// <summary>
        /// Shows the tag management dialog modally at 800×600, resizable. The view model's
        /// selection callback closes the dialog. After ShowDialog returns, each selected tag gets
        /// one usage increment and is returned. The dialog service and the view model are both
        /// disposed when the method leaves.
        /// </summary>
        public IList OpenTagManagement(bool takeSelectedTags)
        {
            var result = new List<OmTag>();
            const string CallMemberName = nameof(OpenTagManagement);

            using (var dialogService = new WpfUiWindowDialogService(CallMemberName))
            {
                using (var vm = _tagManagementListViewModel = new TagListViewModel(itemSelected => { dialogService.Close(); }, takeSelectedTags))
                {
                    dialogService.ShowDialog(TagEditControlResource.AllTags, vm, ApplicationUiScale, new DialogOptions(800, 600) { AllowResize = true });

                    foreach (var tag in _tagManagementListViewModel.SelectedTags)
                    {
                        tag.Value.IncremetUsage();
                        result.Add(tag.Value.Tag);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether the name of the tag item equals the given tag name.
        /// </summary>
        /// <param name="firstTagItem">The first tag item.</param>
        /// <param name="secondTagName">The second tag name.</param>
        public bool TagItemNameEquals(object firstTagItem, string secondTagName)
        {
            // False when the item is not an OmTag. Comparison is case-insensitive under the
            // current culture.
            return firstTagItem is OmTag firstTag && string.Equals(firstTag.Name, secondTagName, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool TagItemNameEquals(object firstTagItem, object secondTagItem)
        {
            // Both items must be OmTags; the check then delegates to the string overload with the
            // second tag's name.
            return firstTagItem is OmTag firstTag && secondTagItem is OmTag secondTag && TagItemNameEquals(firstTagItem, secondTag.Name);
        }

        /// <summary>
        /// Determines whether the specified tag item is new.
        /// </summary>
        /// <param name="tagItem">The tag item.</param>
        public bool IsNewTag(object tagItem)
        {
            // A tag that has not been stored yet is recognised by its empty Guid id.
            return tagItem is OmTag tag && tag.Id == Guid.Empty;
        }

        public IList SearchTags(string searchString, SearchMode searchMode)
        {
            // Uses the cached snapshot while it is valid and rebuilds it after expiry.
            var allTags = _allTagsCache.Get("AllTags") as IList<OmTag> ?? ReInitCache();

            if (allTags == null)
            {
                return new List<OmTag>();
            }

            // All modes compare case-insensitively under the current culture and return at most
            // the first 100 matches in snapshot order. For "ab", StartsWith matches "Abc", Full
            // also matches "xAB", and Exact matches only "ab" or "AB". An unknown mode returns an
            // empty list.
            switch (searchMode)
            {
                case SearchMode.StartsWith:
                    return allTags.Where(t => t.Name.StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)).Take(100).ToList();

                case SearchMode.Full:
                    return allTags.Where(t => t.Name.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase) != -1).Take(100).ToList();

                case SearchMode.Exact:
                    return allTags.Where(t => t.Name.Equals(searchString, StringComparison.CurrentCultureIgnoreCase)).Take(100).ToList();

                default:
                    return new List<OmTag>();
            }
        }

        public void UpdateTagList(object tagItem)
        {
            if (!(tagItem is OmTag tag))
            {
                return;
            }
            _tagListModel.UpdateTagList(tag);
        }

        /// <summary>
        /// Resolves ids through the session's SingletonTagsList rather than this helper's model.
        /// Ids with no binding or a null tag are skipped, so the result may be shorter than
        /// _dataTags.
        /// </summary>
        public IList GetTagItemsToWorkWith()
        {
            var tagList = SingletonTagsList.GetInstance(App.Client.SessionId);
            var result = new List<OmTag>();

            if (_dataTags == null)
            {
                return null;
            }

            foreach (var tag in _dataTags)
            {
                tagList.TagsList.TryGetValue(tag.TagId, out TagBinding tagBinding);

                if (tagBinding?.Tag != null)
                {
                    result.Add(tagBinding.Tag);
                }
            }
            return result;
        }

        /// <summary>
        /// Edits the description in a modal OK/Cancel box. Only OK writes the text back to the tag.
        /// The same instance is returned either way, so the caller receives the object that was
        /// changed in place.
        /// </summary>
        public object ChangeDescriptionInDialog(object tagItem)
        {
            if (!(tagItem is OmTag tag))
            {
                return null;
            }
            var textEditor = new TextEdit
            {
                Text = tag.Description,
                Width = 500,
                Style = Application.Current.FindResource("ContainerItemMemoStyle") as Style,
            };

            textEditor.Focus();

            var dialogResult = JalrotorMessageBoxHelper.ShowDialog(TagEditControlResource.ChangeDescription, MessageBoxButton.OKCancel, textEditor);

            if (dialogResult == true)
            {
                tag.Description = textEditor.Text;
            }

            return tag;
        }

        /// <summary>
        /// Creates an unsaved tag with an empty description and color 0. It is not tracked until
        /// AddInMemoryItem is called with it.
        /// </summary>
        public object CreateNewInMemoryItem(string tagName)
        {
            return new OmTag
            {
                Name = tagName,
                Description = string.Empty,
                Color = 0,
            };
        }

        public void AddInMemoryItem(object tagItem)
        {
            if (!(tagItem is OmTag tag))
            {
                return;
            }
            _inMemoryTags.Add(tag);
        }

        public void RemoveInMemoryItem(object tagItem)
        {
            if (!(tagItem is OmTag tag))
            {
                return;
            }
            _inMemoryTags.Remove(tag);
        }

        public int GetTagColor(object tagItem)
        {
            return tagItem is OmTag tag ? tag.Color : 0;
        }

        public void SetTagColor(object tagItem, int colorValue)
        {
            if (!(tagItem is OmTag tag))
            {
                return;
            }
            tag.Color = colorValue;
        }

        /// <summary>
        /// Each pending tag is added through the model, and only tags the model returns are
        /// collected. The pending list is cleared afterwards even if some adds returned nothing.
        /// For example, with three pending tags and one null result, two tags come back and none
        /// remain pending. An exception from AddNewTag leaves the list uncleared.
        /// </summary>
        public IList SaveInMemoryItems()
        {
            var result = new List<OmTag>();
            foreach (var inMemoryTag in _inMemoryTags)
            {
                var addedTag = _tagListModel.AddNewTag(inMemoryTag.Name, inMemoryTag.Description, inMemoryTag.Color);

                if (addedTag?.Tag != null)
                {
                    result.Add(addedTag.Tag);
                }
            }

            _inMemoryTags.Clear();
            return result;
        }

        /// <summary>
        /// Reads the user-right option on a thread-pool thread and continues on the caller's
        /// synchronization context. The caller must therefore run on a thread that has one, such as
        /// the UI thread, or FromCurrentSynchronizationContext throws. GetResult rethrows the
        /// option read's original exception.
        /// </summary>
        public Task<bool> ShowTagManagementButton()
        {
            return Task.Run(() => GetBoolOption("UserRightOptionManageTags"))
                       .ContinueWith(t => t.GetAwaiter().GetResult(), TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
