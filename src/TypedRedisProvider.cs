using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using SELBEVAN.Redis.Abstract;
using SELBEVAN.Redis.Interfaces;

namespace SELBEVAN.Redis
{
    /// <summary>
    /// Provider bound to one value type T, with keys supplied by the caller instead of taken from
    /// the value.
    /// </summary>
    public class TypedRedisProvider<T> : TypedRedisProviderBase<T>, ITypedRedisProvider<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypedRedisProvider{T}"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="db">The database index.</param>
        public TypedRedisProvider(string connectionString, int db = -1) : base(connectionString, db)
        {
        }

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="key">The key.</param>
        public virtual void Delete(string key)
        {
            DeleteKey(key);
        }

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="key">The key.</param>
        public virtual async Task DeleteAsync(string key)
        {
            await DeleteKeyAsync(key);
        }

        /// <summary>
        /// Gets item from cache or if not exists in cache sets it to cache and return.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        public T GetOrAdd(string key, Func<T> getDataFunc, TimeSpan expiration)
        {
            // A result equal to default(T), null for a reference type, is treated as a miss.
            T res = Get(key);
            if (EqualityComparer<T>.Default.Equals(res, default))
            {
                // A default from getDataFunc is still written. Later reads deserialize it back to
                // default, count it as a miss again, and reload.
                res = getDataFunc();
                // There is no empty-key check here. Get returns default for an empty key, so the
                // loader runs and the write goes to the store with that key.
                SetBase(res, key, expiration);
            }

            return res;
        }

        /// <summary>
        /// Gets the or add.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        public async Task<T> GetOrAddAsync(string key, Func<T> getDataFunc, TimeSpan expiration)
        {
            // Same flow as GetOrAdd, with async store calls. getDataFunc itself still runs
            // synchronously.
            T res = await GetAsync(key);
            if (EqualityComparer<T>.Default.Equals(res, default))
            {
                res = getDataFunc();
                await SetBaseAsync(res, key, expiration);
            }

            return res;
        }

        /// <summary>
        /// Inserts new object in cache
        /// </summary>
        /// <param name="model">Object to save in cache</param>
        /// <param name="key">The key.</param>
        /// <param name="expiration">Cache expire time</param>
        public void Set(T model, string key, TimeSpan? expiration)
        {
            SetBase(model, key, expiration);
        }

        /// <summary>
        /// Inserts new object in cache
        /// </summary>
        /// <param name="model">Object to save in cache</param>
        /// <param name="key">The key.</param>
        /// <param name="expiration">Cache expire time</param>
        public Task SetAsync(T model, string key, TimeSpan? expiration)
        {
            // Returns the base task directly rather than awaiting it, so exceptions surface when
            // the caller awaits.
            return SetBaseAsync(model, key, expiration);
        }
    }
}
