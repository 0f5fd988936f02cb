/*
 * Keeps, per session, a dictionary of tag bindings keyed by tag id, loaded on first read and kept
 * in step with add, edit and remove events. The constructor subscribes the three handlers when the
 * current session has aggregators. TagsList loads outside the lock, then publishes under
 * TagsSynclock only if no list was set meanwhile. Each handler checks before and again inside the
 * lock. GetLastUsedFilterTags ranks tags by last filter usage, then by usage count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia;
using PsrService = QuaveVia.PsrService;

namespace PsrClientLayer.Singletons;

public class SingletonTagsList : PsrBindableBase
{
    private ObservableDictionary<Guid, TagBinding> _tagsList;

    public const int LastUsedTagsCount = 10;
    /// <summary>
    /// This lock is static, so the tag lists of all sessions share one lock.
    /// </summary>
    private static readonly object TagsSynclock = new object();

    private bool _isLoading;

    private SingletonTagsList()
    {
        if (CurrentSession.Aggregators != null)
        {
            CurrentSession.Aggregators?.SubscribeAddEvent<PsrService.JalrotorTag>(OnTagAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<PsrService.JalrotorTag>(OnTagChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<PsrService.JalrotorTag>(OnTagRemoved);
        }
    }

    public ObservableDictionary<Guid, TagBinding> TagsList
    {
        get
        {
            if (_tagsList != null)
            {
                return _tagsList;
            }

            // Loading runs outside the lock so a slow service call does not block event handlers.
            // Two threads may both load, but only the first result is kept.
            var loadedTags = LoadTagsList();
            lock (TagsSynclock)
            {
                if (_tagsList == null)
                {
                    _tagsList = new ObservableDictionary<Guid, TagBinding>();
                    _tagsList.AddRange(loadedTags);
                }
            }

            return _tagsList;
        }
    }

    public bool IsLoading
    {
        get => _isLoading;
        private set
        {
            if (IsLoading == value)
            {
                return;
            }

            _isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
        }
    }

    public static SingletonTagsList GetInstance(SessionId sessionId)
    {
        // The check, add and read all run inside the lock, so no read meets another session's
        // add and two threads cannot add the same session.
        lock (Nested.Instances)
        {
            if (!Nested.Instances.ContainsKey(sessionId))
            {
                Nested.Instances.Add(sessionId, new SingletonTagsList());
            }

            return Nested.Instances[sessionId];
        }
    }

    public static void DisposeInstance(SessionId sessionId)
    {
        lock (Nested.Instances)
        {
            if (!Nested.Instances.ContainsKey(sessionId))
            {
                return;
            }

            var instance = Nested.Instances[sessionId];
            Nested.Instances.Remove(sessionId);
            // Dropping the list makes any remaining reference to this instance load a fresh list
            // on its next TagsList read.
            instance._tagsList = null;
        }
    }


    /// <summary>
    /// Tags with equal LastFilterUsage are ordered by FilterUsageCount, so one used 5 times ranks
    /// above one used 2 times. At most 10 are returned.
    /// </summary>
    public IList<TagBinding> GetLastUsedFilterTags =>
        TagsList.Values.OrderByDescending(t => t.Tag.LastFilterUsage)
            .ThenByDescending(t => t.Tag.FilterUsageCount)
            .Take(LastUsedTagsCount)
            .ToList();

    private IEnumerable<KeyValuePair<Guid, TagBinding>> LoadTagsList()
    {
        IsLoading = true;
        IEnumerable<KeyValuePair<Guid, TagBinding>> tags = null;
        try
        {
            // If Session is null or GetTagList returns null, tags stays null.
            tags = Session?.TagHandler.GetTagList()?.Select(t => new KeyValuePair<Guid, TagBinding>(t.Id, new TagBinding(t)));
        }
        catch (Exception e)
        {
            PsrTrace.ReportMessage(null, "Exception on SingletonTagList", e, PsrTraceCategories.Data,
                EscalationLevels.ErrorMessage);
        }

        IsLoading = false;
        // On failure or a missing session, an empty sequence is returned. TagsList then holds an
        // empty dictionary that is not reloaded until the instance is disposed.
        return tags ?? Array.Empty<KeyValuePair<Guid, TagBinding>>();
    }

    private void OnTagAdded(PsrService.JalrotorTag jalrotorTag)
    {
        if (jalrotorTag == null)
        {
            return;
        }

        // Reading TagsList here triggers the initial load if the list has not been read yet.
        if (TagsList.ContainsKey(jalrotorTag.Id))
        {
            return;
        }

        lock (TagsSynclock)
        {
            if (TagsList.ContainsKey(jalrotorTag.Id))
            {
                return;
            }

            TagsList.Add(jalrotorTag.Id, new TagBinding(jalrotorTag));
        }
    }

    private void OnTagChanged(PsrService.JalrotorTag jalrotorTag)
    {
        if (jalrotorTag == null)
        {
            return;
        }

        TagsList.TryGetValue(jalrotorTag.Id, out var t);
        if (t == null)
        {
            return;
        }

        lock (TagsSynclock)
        {
            if (TagsList.ContainsKey(jalrotorTag.Id))
            {
                // Only the Tag of the existing binding is replaced, so the same TagBinding object
                // stays in the dictionary.
                t.Tag = jalrotorTag;
            }
        }
    }

    private void OnTagRemoved(PsrService.JalrotorTag jalrotorTag)
    {
        if (jalrotorTag == null)
        {
            return;
        }

        if (!TagsList.ContainsKey(jalrotorTag.Id))
        {
            return;
        }

        lock (TagsSynclock)
        {
            if (TagsList.ContainsKey(jalrotorTag.Id))
            {
                TagsList.Remove(jalrotorTag.Id);
            }
        }
    }

    /// <summary>
    /// Declaring an explicit static constructor makes Instances initialize when Nested is first
    /// accessed, not at an earlier point the runtime might choose.
    /// </summary>
    private class Nested
    {
        internal static readonly Dictionary<SessionId, SingletonTagsList> Instances =
            new Dictionary<SessionId, SingletonTagsList>(); // Initialisierung wenn nötig

        static Nested()
        {
        }
    }
}
