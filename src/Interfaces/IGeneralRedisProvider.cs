using System;
using System.Threading.Tasks;

namespace SELBEVAN.Redis.Interfaces
{
    /// <summary>
    /// Contract for caching values of any type by key as JSON. Get returns default(T) both for a
    /// missing entry and for an empty key.
    /// </summary>
    public interface IGeneralRedisProvider
    {
        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity</returns>
        T Get<T>(string key);

        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity</returns>
        Task<T> GetAsync<T>(string key);

        /// <summary>
        /// Updates entity in cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model">Cached entity</param>
        /// <param name="key">Key</param>
        /// <param name="expiration">Cache expiration time</param>
        void Set<T>(T model, string key, TimeSpan? expiration);

        /// <summary>
        /// Updates entity in cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model">Cached entity</param>
        /// <param name="key">Key</param>
        /// <param name="expiration">Cache expiration time</param>
        Task SetAsync<T>(T model, string key, TimeSpan? expiration);

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="key">The key.</param>
        void Delete(string key);

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="key">The key.</param>
        Task DeleteAsync(string key);

        /// <summary>
        /// Gets entity from cache or if not exists in cache sets it to cache and return.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        /// <param name="saveNullResults">if set to <c>true</c> [save null results].</param>
        /// <typeparam name="T">The type of the result.</typeparam>
        Task<T> GetOrAddAsync<T>(string key, Func<Task<T>> getDataFunc, TimeSpan expiration, bool saveNullResults = false);

        /// <summary>
        /// Gets entity from cache or if not exists in cache sets it to cache and return.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        /// <param name="saveNullResults">if set to <c>true</c> [save null results].</param>
        /// <typeparam name="T">The type of the result.</typeparam>
        Task<T> GetOrAddAsync<T>(string key, Func<T> getDataFunc, TimeSpan expiration, bool saveNullResults = false);
    }
}
