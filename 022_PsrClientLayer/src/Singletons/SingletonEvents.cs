/*
 * Provides one process-wide hub, shared by all sessions, for login, user key and offline sync
 * notifications. Each Invoke method raises its matching event with this instance as sender and
 * null arguments, and does nothing when no handler is attached.
 */
using System;

namespace PsrClientLayer.Singletons
{
  public class SingletonEvents
  {
    private static readonly object InstanceLock = new object();
    private static SingletonEvents instance = null;

    public event EventHandler OnUserKeyInitialized;
    public event EventHandler OnOfflineModeSyncViewModelInitialized;
    public event EventHandler OnLoginAndUserKeysComplete;
    public event EventHandler OnLoginSucessful;
    public event EventHandler OnOfflineSyncFinished;

    private SingletonEvents()
    {
    }

    /// <summary>
    /// The outer check skips the lock once the instance exists, and the inner check stops two first
    /// callers from each creating one.
    /// </summary>
    public static SingletonEvents Instance
    {
      get
      {
        if (instance == null)
        {
          lock (InstanceLock)
          {
            if (instance == null)
            {
              instance = new SingletonEvents();
            }
          }
        }
        return instance;
      }
    }

    public void InvokeLoginAndUserKeysComplete()
    {
      OnLoginAndUserKeysComplete?.Invoke(this, null);
    }

    public void InvokeUserKeyInitialized()
    {
      OnUserKeyInitialized?.Invoke(this, null);
    }

    public void InvokeOfflineModeSyncViewModelInitialized()
    {
      OnOfflineModeSyncViewModelInitialized?.Invoke(this, null);
    }

    public void InvokeLoginSucessful()
    {
      OnLoginSucessful?.Invoke(this, null);
    }

      public void InvokeOfflineSyncFinished()
      {
          OnOfflineSyncFinished?.Invoke(this, null);
      }
  }
}
