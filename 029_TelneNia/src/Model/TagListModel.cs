using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelreTec.Structure;
using PrisaRio;
using TelneNia.Base;
using TelneNia.BindingObjects;
using TelneNia.Singletons;
using TelneNia.Utils;

namespace TelneNia.Model
{
    /// <summary>
    /// The session's tags for the tag list: a copy that follows the session tag list, the selection
    /// and the tag operations. Changes go into the session list, so every copy sees them.
    /// </summary>
    public class TagListModel : PsrModelBase
    {
        private const int LastUsedTagsCount = 10;

        public TagListModel(OmSessionId sessionId) : base(sessionId)
        {
            SelectedTags = new ObservableCollection<KeyValuePair<Guid, TagBinding>>();
            TagsList = new LinkedObservableDictionary<Guid, TagBinding>(SingletonTagsList.GetInstance(SessionId).TagsList);
        }

        public LinkedObservableDictionary<Guid, TagBinding> TagsList { get; }

        public ObservableCollection<KeyValuePair<Guid, TagBinding>> SelectedTags { get; }

        /// <summary>
        /// Most used first, at most ten entries.
        /// </summary>
        public IEnumerable<TagBinding> GetLastUsedFilterTags =>
            TagsList.Values.OrderByDescending(t => t.UsageCount).Take(LastUsedTagsCount).ToList();

        public TagBinding AddNewTag(string tagName)
        {
            return AddNewTag(tagName, string.Empty, null);
        }

        /// <summary>
        /// Returns null for a blank name or a name already in the list (exact match).
        /// </summary>
        public TagBinding AddNewTag(string tagName, string tagDescription, int? tagColor)
        {
            if (string.IsNullOrWhiteSpace(tagName) || TagsList.Values.Any(t => t.Tag.Name == tagName))
            {
                return null;
            }

            var addedTag = Session.TagHandler.AddOrUpdateTag(tagName, tagDescription, tagColor);
            if (addedTag == null)
            {
                return null;
            }

            var tag = SetSessionTag(addedTag);
            OfflineSession.Aggregators?.PublishAddEvent(addedTag);
            return tag;
        }

        /// <summary>
        /// Updates the list after a tag has been saved; a tag not yet in the list is added and
        /// becomes the only selected tag.
        /// </summary>
        public void UpdateTagList(OmTag tag)
        {
            if (tag == null)
            {
                return;
            }

            if (TagsList.ContainsKey(tag.Id))
            {
                SetSessionTag(tag);
                OfflineSession.Aggregators?.PublishEditEvent(tag);
                return;
            }

            var binding = SetSessionTag(tag);
            SelectedTags.Clear();
            SelectedTags.Add(new KeyValuePair<Guid, TagBinding>(tag.Id, binding));
            OfflineSession.Aggregators?.PublishAddEvent(tag);
        }

        /// <summary>
        /// Deletes the selected tags; a tag still in use makes the store throw, and the tags
        /// deleted before it stay deleted.
        /// </summary>
        public void DeleteTags()
        {
            var sessionTags = SingletonTagsList.GetInstance(SessionId).TagsList;
            foreach (var selectedTag in SelectedTags.ToList())
            {
                Session.TagHandler.DeleteTag(selectedTag.Value.Tag.Name);
                SelectedTags.Remove(selectedTag);

                var remaining = sessionTags.Where(t => t.Key != selectedTag.Key).ToList();
                sessionTags.Clear();
                sessionTags.AddRange(remaining);
                OfflineSession.Aggregators?.PublishRemoveEvent(selectedTag.Value.Tag);
            }
        }

        public bool UserCanAddTag()
        {
            try
            {
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.ClientOfflineMode);
                return false;
            }
        }

        /// <summary>
        /// A tag already in the session list keeps its binding (and usage count) when it is the
        /// same object; otherwise a new binding replaces it.
        /// </summary>
        private TagBinding SetSessionTag(OmTag tag)
        {
            var sessionTags = SingletonTagsList.GetInstance(SessionId).TagsList;
            if (!sessionTags.TryGetValue(tag.Id, out var binding) || binding.Tag != tag)
            {
                binding = new TagBinding(SessionId, tag);
            }

            sessionTags.AddRange(new[] { new KeyValuePair<Guid, TagBinding>(tag.Id, binding) });
            return binding;
        }
    }
}
