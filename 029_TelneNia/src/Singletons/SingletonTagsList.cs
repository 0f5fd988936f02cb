/*
 * Caches tag bindings per session, keyed by tag id. GetInstance lazily creates one instance per
 * session in a nested holder dictionary. TagsList loads from the session's tag handler whenever
 * the cache is empty, while RefreshInstance reloads it unconditionally. Both replace the contents
 * under a static lock. A failed load yields an empty set.
 */
using PrisaRio;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using System;
using System.Collections.Generic;
using System.Linq;
using TelneNia.Base;

namespace TelneNia.Singletons
{
  #region SingletonTagList
  public class SingletonTagsList : PsrBindableBase
  {
    private readonly ObservableDictionary<Guid, TagBinding> _tagsList;

    private bool _isLoading;

    private SingletonTagsList(OmSessionId sessionId)
      : base(sessionId)
    {
      _tagsList = new ObservableDictionary<Guid, TagBinding>();
    }

    public ObservableDictionary<Guid, TagBinding> TagsList
    {
      get
      {
        // Whenever the dictionary is empty a reload runs, so a session with no tags queries the
        // handler on every read.
        if (_tagsList.Count == 0)
        {
          var list = LoadTagsList();

          // The lock is static and shared by all sessions, so tag replacement for different
          // sessions is serialized.
          lock (TagsSynclock)
          {
            _tagsList.Clear();
            _tagsList.AddRange(list);
          }
        }

        return _tagsList;
      }
    }

    private static readonly object TagsSynclock = new object();

    private class Nested
    {
      // Explicit static constructor to tell C# compiler
      // not to mark type as beforefieldinit
      static Nested()
      {
      }

      /// <summary>
      /// The first ContainsKey check runs without the lock, and the second check inside the lock
      /// ensures only one instance is added per session.
      /// </summary>
      internal static readonly Dictionary<OmSessionId, SingletonTagsList> Instances =
        new Dictionary<OmSessionId, SingletonTagsList>();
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

    public static SingletonTagsList GetInstance(OmSessionId sessionId)
    {
      if (!Nested.Instances.ContainsKey(sessionId))
      {
        lock (Nested.Instances)
        {
          if (!Nested.Instances.ContainsKey(sessionId))
          {
            Nested.Instances.Add(
              sessionId,
              new SingletonTagsList(sessionId));
          }
        }
      }

      return Nested.Instances[sessionId];
    }

    /// <summary>
    /// Creates the instance if it does not exist yet, then replaces its contents even when they are
    /// not empty.
    /// </summary>
    public static void RefreshInstance(OmSessionId sessionId)
    {
      var instance = GetInstance(sessionId);
      var list = instance.LoadTagsList();

      lock (TagsSynclock)
      {
        instance._tagsList.Clear();
        instance._tagsList.AddRange(list);
      }
    }

    public static void DisposeInstance(OmSessionId sessionId)
    {
      if (!Nested.Instances.ContainsKey(sessionId))
      {
        return;
      }

      lock (Nested.Instances)
      {
        if (!Nested.Instances.ContainsKey(sessionId))
        {
          return;
        }

        var instance = Nested.Instances[sessionId];
        Nested.Instances.Remove(sessionId);
        // Anyone still holding the removed instance sees an empty dictionary, and reading TagsList
        // on it would load again.
        instance._tagsList.Clear();
      }
    }

    private IEnumerable<KeyValuePair<Guid, TagBinding>> LoadTagsList()
    {
      IsLoading = true;

      IEnumerable<KeyValuePair<Guid, TagBinding>> tagsResult = null;

      try
      {
        // Select is deferred, so only GetTagList runs inside this try. The TagBinding objects are
        // built later, when AddRange enumerates the result under TagsSynclock and after IsLoading
        // is already false.
        tagsResult = Session.TagHandler.GetTagList().Select(
          t => new KeyValuePair<Guid, TagBinding>(
            t.Id, new TagBinding(SessionId, t)));

      }
      catch (Exception exc)
      {
        PsrTrace.ReportMessage(null, "Exception on SingletonTagList", exc, PsrTraceCategories.ClientOfflineMode);
      }

      IsLoading = false;

      // A failed load returns an empty sequence, which leaves the dictionary empty after the
      // replace.
      return tagsResult ?? new KeyValuePair<Guid, TagBinding>[0];
    }
  }
  #endregion
}
