/*
 * Holds one process-wide cache of values keyed by LazyLoadedObject. Get returns the stored value,
 * or runs the given loader under the lock, stores its result and returns it.
 */
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Singletons
{
  public class SingletonGlobalData
  {
    private static readonly object _instanceLock = new object();
    private static SingletonGlobalData _instance = null;
    /// <summary>
    /// Values are stored as object, so a key must be read with the type it was loaded as, or the
    /// cast in Get throws InvalidCastException.
    /// </summary>
    private readonly Dictionary<LazyLoadedObject, object> _lazyLoadingObjects;

    public static SingletonGlobalData Instance
    {
      get
      {
        if (_instance == null)
        {
          lock (_instanceLock)
          {
            if (_instance == null)
            {
              _instance = new SingletonGlobalData();
            }
          }
        }
        return _instance;
      }
    }

    private SingletonGlobalData()
    {
      _lazyLoadingObjects = new Dictionary<LazyLoadedObject, object>();
    }

    public T Get<T>(LazyLoadedObject key, Func<T> reloadFunc)
    {
      lock (_lazyLoadingObjects)
      {
        if (_lazyLoadingObjects.ContainsKey(key))
        {
          return (T)_lazyLoadingObjects[key];
        }
      }

      // All callers lock the same dictionary object, so reloadFunc runs at most once per key.
      lock (_lazyLoadingObjects)
      {
        if (_lazyLoadingObjects.ContainsKey(key))
        {
          return (T)_lazyLoadingObjects[key];
        }

        // The loader runs while the lock is held, so every other Get, for any key, waits until it
        // returns. A null result is stored as well and is not reloaded later.
        var data = reloadFunc.Invoke();
        _lazyLoadingObjects[key] = data;
        return data;
      }
    }
  }
}
