using System;
using System.Threading.Tasks;

using Newtonsoft.Json;
using SELBEVAN.Redis.Abstract;
using SELBEVAN.Redis.Interfaces;
using StackExchange.Redis;

namespace SELBEVAN.Redis
{
    /// <summary>
    /// Provider for values of any type, stored as JSON strings under caller-supplied keys. Each
    /// instance opens its own connection in the base constructor, so instances are meant to be
    /// long-lived and shared.
    /// </summary>
    public class GeneralRedisProvider : RedisProviderBase, IGeneralRedisProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralRedisProvider"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="db">The database index.</param>
        public GeneralRedisProvider(string connectionString, int db = -1) : base(connectionString, db)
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
        /// Returns entity by its Id
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity or default(T)</returns>
        public virtual T Get<T>(string key)
        {
            // A null or empty key never reaches the store and yields default(T), the same result
            // as a missing entry.
            if (!string.IsNullOrEmpty(key))
            {
                RedisValue value = GetDatabase().StringGet(key);
                // A missing key and a stored empty string both count as absent, so default(T)
                // comes back in both cases.
                if (!value.IsNullOrEmpty)
                {
                    // A stored value that does not parse as JSON for T makes the deserializer
                    // throw; nothing here catches it.
                    return JsonConvert.DeserializeObject<T>(value);
                }
            }

            return default;
        }

        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity or default(T)</returns>
        public virtual async Task<T> GetAsync<T>(string key)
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
        /// Updates entity in cache
        /// </summary>
        /// <param name="model">Cached entity</param>
        /// <param name="key">Key</param>
        /// <param name="expiration">Cache expiration time</param>
        public void Set<T>(T model, string key, TimeSpan? expiration = null)
        {
            // A null or empty key makes the write a silent no-op rather than an error.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // A null expiration stores the value without a time-to-live. Writing over an existing
            // key also replaces any time-to-live it had.
            GetDatabase().StringSet(key, JsonConvert.SerializeObject(model), expiration);
        }

        /// <summary>
        /// Updates entity in cache
        /// </summary>
        /// <param name="model">Cached entity</param>
        /// <param name="key">Key</param>
        /// <param name="expiration">Cache expiration time</param>
        public async Task SetAsync<T>(T model, string key, TimeSpan? expiration = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            await GetDatabase().StringSetAsync(key, JsonConvert.SerializeObject(model), expiration);
        }

        /// <summary>
        /// Gets entity from cache or if not exists in cache sets it to cache and return.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        /// <param name="saveNullResults">if set to <c>true</c> [save null results].</param>
        /// <typeparam name="T">The type of the result.</typeparam>
        public async Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> getDataFunc, TimeSpan expiration, bool saveNullResults = false)
        {
            // A null or empty key returns default(T) without calling getDataFunc, so nothing is
            // loaded or stored.
            if (string.IsNullOrEmpty(key))
            {
                return default;
            }

            // This read is synchronous inside an async method and blocks the calling thread until
            // the store answers.
            RedisValue value = GetDatabase().StringGet(key);
            if (!value.IsNullOrEmpty)
            {
                return JsonConvert.DeserializeObject<T>(value);
            }

            // Read and write are separate calls, so concurrent callers that miss on the same key
            // may each run getDataFunc and each write the result.
            T res = await getDataFunc();

            // A null result is stored only when saveNullResults is true. It is written as the JSON
            // literal null, which later reads deserialize back to default(T), but it still fills
            // the key for the given expiration.
            if (res != null || saveNullResults)
            {
                // The write is synchronous, so this method blocks again before returning the
                // loaded value.
                Set(res, key, expiration);
            }

            return res;
        }

        /// <summary>
        /// Gets entity from cache or if not exists in cache sets it to cache and return.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        /// <param name="saveNullResults">if set to <c>true</c> [save null results].</param>
        /// <typeparam name="T">The type of the result.</typeparam>
        public async Task<T> GetOrAddAsync<T>(string key, Func<T> getDataFunc, TimeSpan expiration, bool saveNullResults = false)
        {
            if (string.IsNullOrEmpty(key))
            {
                return default;
            }

            // This overload takes a synchronous loader, but it reads and writes the store
            // asynchronously.
            RedisValue value = await GetDatabase().StringGetAsync(key);
            if (!value.IsNullOrEmpty)
            {
                return JsonConvert.DeserializeObject<T>(value);
            }

            // getDataFunc runs on the caller's thread. An exception from it propagates and nothing
            // is cached.
            T data = getDataFunc();

            if (data != null || saveNullResults)
            {
                await SetAsync(data, key, expiration);
            }

            return data;
        }

    }
}
