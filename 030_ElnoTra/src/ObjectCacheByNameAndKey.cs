using System;
using System.Runtime.Caching;

namespace ElnoTra {
	/// <summary>
	/// </summary>
	public static class ObjectCacheByNameAndKey {
		/// <summary>
		///     The memory cache instance
		/// </summary>
		private static readonly MemoryCache MemoryCache = new MemoryCache("ObjectCacheByNameAndKey");

		/// <summary>
		///     Generates the key.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		private static string GenerateKey<T>(string name, string key) {
			// The type name is part of the id, so the same name and key stored as a different T is
			// a separate entry, e.g. "Conn" + "Get" + "System.Boolean".
			var type = typeof(T);
			return name + key + type;
		}

		/// <summary>
		///     Determines whether [contains] [the specified name].
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <returns>
		///     <c>true</c> if [contains] [the specified name]; otherwise, <c>false</c>.
		/// </returns>
		public static bool Contains<T>(string name, string key) {
			var id = GenerateKey<T>(name, key);
			return MemoryCache.Contains(id);
		}

		/// <summary>
		///     Gets the specified name.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static T Get<T>(string name, string key) where T : class {
			var id = GenerateKey<T>(name, key);
			var item = MemoryCache.Get(id) as T;
			// Null both when nothing is stored and when the stored object is not a T.
			if(item == null) {
				return default;
			}
			return item;
		}

		/// <summary>
		/// Gets the structure.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static T GetStruct<T>(string name, string key) where T : struct {
			var id = GenerateKey<T>(name, key);
			var item = MemoryCache.Get(id);
			// A missing entry returns default(T), e.g. false for bool, so absence and a stored
			// default read the same; Contains tells them apart.
			if(item == null) {
				return default;
			}
			return (T)item;
		}

		/// <summary>
		///     Adds the specified name.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public static void Add<T>(string name, string key, T value) {
			var id = GenerateKey<T>(name, key);
			// MemoryCache.Add does not replace an existing entry, so the old one is removed first;
			// a null value therefore only clears the entry.
			MemoryCache.Remove(id);
			if(value != null) {
				MemoryCache.Add(id, value, null);
			}
		}

		/// <summary>
		///     Adds the specified name.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <param name="expirationSeconds">timeout in seconds</param>
		public static void Add<T>(string name, string key, T value, int expirationSeconds) {
			var id = GenerateKey<T>(name, key);
			MemoryCache.Remove(id);
			if(value != null) {
				// Absolute expiration counted from this call, e.g. 10 removes the entry ten
				// seconds later whether or not it was read.
				MemoryCache.Add(id, value, new CacheItemPolicy { AbsoluteExpiration = DateTime.Now.AddSeconds(expirationSeconds) });
			}
		}


		/// <summary>
		///     Removes the specified name.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name">The name.</param>
		/// <param name="key">The key.</param>
		/// <returns>true, if the element has been removed</returns>
		public static bool Remove<T>(string name, string key) {
			var id = GenerateKey<T>(name, key);
			// MemoryCache.Remove returns the removed value, so this is false when nothing was
			// stored.
			return MemoryCache.Remove(id) != null;
		}
	}
}
