/*
 * A singleton cache for each element type, holding values keyed by string; each entry may have an
 * expiry. Every operation takes a lock for its key from a NamedLocker, so checks, removal and
 * value creation for one key run one at a time while different keys proceed independently. Expired
 * entries are not swept: Contains removes them, and GetOrAdd refills them in place, when the key
 * is next used.
 */
using System;
using System.Collections.Concurrent;

namespace AlleRo
{
    public class InMemoryCache<T>
    {
        private readonly NamedLocker _locker;
        private readonly ConcurrentDictionary<string, CacheEntry> _cache;

        private InMemoryCache()
        {
            _locker = new NamedLocker();
            _cache = new ConcurrentDictionary<string, CacheEntry>();
        }

        private class CacheEntry
        {
            DateTime? _expirationDateTimeUtc;

            public T CachedData;

            public CacheEntry(T cachedData, TimeSpan? expirationTimeSpan)
            {
                CachedData = cachedData;

                SetExpiriation(expirationTimeSpan);
            }

            public void SetExpiriation(TimeSpan? expirationTimeSpan)
            {
                // A null span means the entry never expires. Otherwise the deadline is counted
                // from the time of this call, so refreshing an entry restarts it.
                _expirationDateTimeUtc = expirationTimeSpan != null ? DateTime.UtcNow + expirationTimeSpan : null;
            }

            public bool IsExpired()
            {
                return _expirationDateTimeUtc != null && _expirationDateTimeUtc < DateTime.UtcNow;
            }
        }

        private static readonly Lazy<InMemoryCache<T>> LazyInstance = new Lazy<InMemoryCache<T>>(() => new InMemoryCache<T>());
        public static InMemoryCache<T> Instance
        {
            get { return LazyInstance.Value; }
        }

        public bool Contains(string key)
        {
            lock (_locker.GetLock(key))
            {
                if (!_cache.TryGetValue(key, out var entry))
                    return false;

                if (entry.IsExpired())
                {
                    _cache.TryRemove(key, out _);
                    return false;
                }
                return true;
            }
        }

        public T GetOrAdd(string key, TimeSpan? expirationTimeSpan, T item)
        {
            // The item is captured in a lambda, so the same value is stored on a miss and again
            // when an expired entry is refilled.
            return GetOrAdd(key, expirationTimeSpan, k => item);
        }

        public T GetOrAdd(string key, TimeSpan? expirationTimeSpan, Func<string, T> addFunc)
        {
            lock (_locker.GetLock(key))
            {
                if (!_cache.TryGetValue(key, out var entry))
                {
                    var addItem = addFunc.Invoke(key);
                    var newEntry = new CacheEntry(addItem, expirationTimeSpan);
                    _cache[key] = newEntry;

                    return addItem;
                }

                if (entry.IsExpired())
                {
                    // An expired entry is refreshed inside its existing object rather than
                    // replaced, and its new expiry is counted from now.
                    entry.CachedData = addFunc.Invoke(key);
                    entry.SetExpiriation(expirationTimeSpan);
                }
                
                return entry.CachedData;
            }
        }
    }
}
