/*
 * Keeps a list of tag bindings, seeded from the session's shared tag list, in step with the tag
 * add, edit and remove events raised through the session aggregators. It also offers operations
 * that create, update, count and delete tags. Methods that change tags here first change TagsList
 * and then publish the matching event. Property changes of TagsList are passed on as this model's
 * own PropertyChanged. In this file, SelectedTags is changed only by UpdateTagList, when a tag not
 * yet in the list arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JalrotorExceptionLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class TagListModel : PsrModelBase
    {
        /// <summary>
        /// Set by DisposeModel, so a second dispose only writes a debug trace.
        /// </summary>
        private bool _isDisposed;

        public TagListModel()
        {
            //always create new instance
            this.SelectedTags = new ObservableCollection<System.Collections.Generic.KeyValuePair<Guid, PsrClientLayer.BindingObjects.TagBinding>>();

            // Wraps the shared tag list of this SessionId; entries are keyed by tag Id.
            this.TagsList = new LinkedObservableDictionary<Guid, TagBinding>(SingletonTagsList.GetInstance(SessionId).TagsList);
            this.TagsList.PropertyChanged += this.TagsListOnPropertyChanged;

            // Without aggregators this model receives no add, edit or remove events, and the
            // publish calls further down are skipped by their ?. as well.
            if (CurrentSession.Aggregators != null)
            {
                CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorTag>(OnTagAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorTag>(OnTagChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorTag>(OnTagRemoved);
            }
        }

        public LinkedObservableDictionary<Guid, TagBinding> TagsList { get; }

        public ObservableCollection<KeyValuePair<Guid, TagBinding>> SelectedTags { get; }

        private void OnTagAdded(JalrotorTag jalrotorTag)
        {
            if (jalrotorTag == null)
                return;

            // Add events for an Id already present are ignored. This also covers an event this
            // model publishes itself, because AddNewTag and UpdateTagList add to TagsList before
            // publishing.
            if (this.TagsList.ContainsKey(jalrotorTag.Id))
                return; //add where it does not exist yet

            this.TagsList.Add(jalrotorTag.Id, new TagBinding(jalrotorTag));
        }

        private void OnTagChanged(JalrotorTag jalrotorTag)
        {
            if (jalrotorTag == null)
                return;

            this.TagsList.TryGetValue(jalrotorTag.Id, out TagBinding tagBinding);
            if (tagBinding == null)
                return;

            // The existing binding object is kept and only its Tag is swapped, so anything bound
            // to that binding stays attached; unknown Ids are ignored rather than added.
            tagBinding.Tag = jalrotorTag;
        }

        private void OnTagRemoved(JalrotorTag jalrotorTag)
        {
            if (jalrotorTag == null)
                return;

            // Removing an Id that is not in the list does nothing.
            if (this.TagsList.ContainsKey(jalrotorTag.Id))
                this.TagsList.Remove(jalrotorTag.Id);
        }

        /// <summary> Creates a new tag and immediately adds it to the database.
        /// <para>returns null if the given tagName already exists in the DB or if errors occur inside psr,
        /// else it returns the TagBinding including the new tag object </para> </summary>
        public TagBinding AddNewTag(string tagName)
        {
            return AddNewTag(tagName, string.Empty, null);
        }

        /// <summary> Creates a new tag and immediately adds it to the database.
        /// <para>returns null if the given tagName already exists in the DB or if errors occur inside psr,
        /// else it returns the TagBinding including the new tag object </para> </summary>
        public TagBinding AddNewTag(string tagName, string tagDescription, int? tagColor)
        {
            // Rejects null, empty and whitespace names, and names already in TagsList; the check
            // uses case-sensitive ordinal ==, so "Urgent" and "urgent" count as different names.
            if (string.IsNullOrWhiteSpace(tagName) || this.TagsList.Any(t => t.Value.Tag.Name == tagName))
                return null;

            // Null from the tag handler means no tag was created, so nothing is added or
            // published.
            JalrotorTag addedTag = this.Session.TagHandler.AddOrUpdateTag(tagName, tagDescription, tagColor);
            if (addedTag == null)
                return null;

            // A new tag starts with no global usage: DateTime.MinValue as its last usage and a
            // count of 0.
            TagBinding tag = new TagBinding(addedTag, DateTime.MinValue, 0);
            this.TagsList.Add(addedTag.Id, tag);

            CurrentSession.Aggregators?.PublishAddEvent(this.SessionId, addedTag);

            return tag;
        }

        public JalrotorTag UpdateTagFilterUsageCount(Guid tagId)
        {
            if (!this.TagsList.ContainsKey(tagId))
                return null;

            // ContainsKey was checked first, so the indexer finds the key; a stored null binding
            // still returns null.
            TagBinding tagBinding = this.TagsList[tagId];
            if (tagBinding == null)
                return null;

            // Only the in-memory tag object changes and nothing here passes it to the tag handler.
            // For example, a count of 3 becomes 4, and LastFilterUsage becomes the current local
            // time.
            tagBinding.Tag.LastFilterUsage = DateTime.Now;
            tagBinding.Tag.FilterUsageCount++;

            return tagBinding.Tag;
        }

        /// <summary>This only works without conflicts if the tag is read-only or already has been deleted from the global list.</summary>
        public void DeleteTag(JalrotorTag jalrotorTag)
        {
            // The tag is deleted by name through the tag handler before the list changes; the list
            // removal and the remove event then go through the UI-thread helper.
            this.Session.TagHandler.DeleteTag(jalrotorTag.Name);

            PsrBindableBase.RunOnUiThread(() =>
            {
                this.TagsList.Remove(jalrotorTag.Id);
                CurrentSession.Aggregators?.PublishRemoveEvent(this.SessionId, jalrotorTag);
            });
        }

        /// <summary>Updates the TagList after a tag has been changed somewhere</summary>
        public void UpdateTagList(JalrotorTag jalrotorTag)
        {
            if (jalrotorTag == null)
                return;

            if (this.TagsList.ContainsKey(jalrotorTag.Id))
            {
                // Replaces the binding with a new one built from the changed tag, carrying over
                // LastGlobalUsage and GlobalUsageCount so the usage figures survive the edit.
                var tag = new TagBinding(
                    jalrotorTag,
                    this.TagsList[jalrotorTag.Id].LastGlobalUsage,
                    this.TagsList[jalrotorTag.Id].GlobalUsageCount);
                this.TagsList[jalrotorTag.Id] = tag;
                CurrentSession.Aggregators?.PublishEditEvent(this.SessionId, jalrotorTag);
            }
            else
            {
                // An unknown tag is added and becomes the only selected tag, because SelectedTags
                // is cleared before this pair is added.
                var tag = new TagBinding(jalrotorTag);
                this.TagsList.Add(jalrotorTag.Id, tag);
                this.SelectedTags.Clear();
                this.SelectedTags.Add(new KeyValuePair<Guid, TagBinding>(jalrotorTag.Id, tag));
                CurrentSession.Aggregators?.PublishAddEvent(this.SessionId, jalrotorTag);
            }
        }

        private void TagsListOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each TagsList property change is passed on under the same property name; null event
            // args are dropped.
            if (e == null) return;
            OnPropertyChanged(e.PropertyName);
        }

        public bool UserCanAddTag()
        {
            try
            {
                // Reads the user-right option with a default of false. Any exception is traced as
                // an error and answered with false, so a failing lookup denies adding tags.
                return this.Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                return false;
            }
        }

        public void ResetTagUsagesLoaded()
        {
            // Calls ResetUsagesLoaded on every binding; an empty list does nothing.
            foreach (var tagBinding in this.TagsList)
            {
                tagBinding.Value.ResetUsagesLoaded();
            }
        }

        protected override void DisposeModel()
        {
            // Only marks the model as disposed; a repeated call writes a debug trace and returns.
            if (_isDisposed)
            {
                PsrTrace.ReportMessage(null, "TagListModel already disposed!", EscalationLevels.DebugMessage, PsrTraceCategories.ListFilter);
                return;
            }

            _isDisposed = true;
        }
    }
}
