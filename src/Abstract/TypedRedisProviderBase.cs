using System;
using System.Threading.Tasks;

using Newtonsoft.Json;

using StackExchange.Redis;

namespace SELBEVAN.Redis.Abstract
{
    /// <summary>
    /// A redis storage provider that operates with specified type.
    /// </summary>
    /// <seealso cref="SELBEVAN.Redis.Abstract.RedisProviderBase" />
    public abstract class TypedRedisProviderBase<T> : RedisProviderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypedRedisProviderBase{T}"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="db">The database index.</param>
        public TypedRedisProviderBase(string connectionString, int db) : base(connectionString, db)
        {
        }

        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity or default(T)</returns>
        public virtual T Get(string key)
        {
            // A null or empty key returns default(T) without reaching the store.
            if (!string.IsNullOrEmpty(key))
            {
                RedisValue value = GetDatabase().StringGet(key);
                // A missing key and a stored empty string both give default(T).
                if (!value.IsNullOrEmpty)
                {
                    // For a reference type T, a stored JSON null deserializes to null, so callers
                    // cannot tell it apart from a miss.
                    return JsonConvert.DeserializeObject<T>(value);
                }
            }

            return default;
        }

        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity or default(T)</returns>
        public virtual async Task<T> GetAsync(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                RedisValue value = await GetDatabase().StringGetAsync(key);
                if (!value.IsNullOrEmpty)
                {
                    return JsonConvert.DeserializeObject<T>(value);
                }
            }

            return default;
        }

        /// <summary>
        /// Base method of interracting with redis object.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="key">The key.</param>
        /// <param name="expiration">The expiration.</param>
        protected void SetBase(T model, string key, TimeSpan? expiration = null)
        {
            // Unlike Get, there is no key check here. A null model is serialized as the JSON
            // literal null and stored.
            GetDatabase().StringSet(key, JsonConvert.SerializeObject(model), expiration);
        }

        /// <summary>
        /// Base method of interracting with redis object.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="key">The key.</param>
        /// <param name="expiration">The expiration.</param>
        protected async Task SetBaseAsync(T model, string key, TimeSpan? expiration = null)
        {
            // A null expiration stores the value with no time-to-live and clears any time-to-live
            // the key already had.
            await GetDatabase().StringSetAsync(key, JsonConvert.SerializeObject(model), expiration);
        }
    }
}
