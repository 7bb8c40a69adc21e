using System;
using System.Threading.Tasks;

namespace SELBEVAN.Redis.Interfaces
{
    /// <summary>
    /// Contract for caching a single type under caller-supplied keys.
    /// </summary>
    public interface ITypedRedisProvider<T>
    {
        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity</returns>
        T Get(string key);

        /// <summary>
        /// Returns entity by its Id
        /// </summary>
        /// <param name="key">Entity Id</param>
        /// <returns>Requested entity</returns>
        Task<T> GetAsync(string key);

        /// <summary>
        /// Updates entity in cache
        /// </summary>
        /// <param name="model">Cached entity</param>
        /// <param name="key">Key</param>
        /// <param name="expiration">Cache expiration time</param>
        void Set(T model, string key, TimeSpan? expiration);

        /// <summary>
        /// Updates entity in cache
        /// </summary>
        /// <param name="model">Cached entity</param>
        /// <param name="key">Key</param>
        /// <param name="expiration">Cache expiration time</param>
        Task SetAsync(T model, string key, TimeSpan? expiration);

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
        /// Gets item from cache or if not exists in cache sets it to cache and return.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        T GetOrAdd(string key, Func<T> getDataFunc, TimeSpan expiration);


        /// <summary>
        /// Gets the or add.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="getDataFunc">The get data function.</param>
        /// <param name="expiration">The expiration.</param>
        Task<T> GetOrAddAsync(string key, Func<T> getDataFunc, TimeSpan expiration);
    }
}
