using System;
using System.Threading.Tasks;

using StackExchange.Redis;

namespace SELBEVAN.Redis.Interfaces
{
    /// <summary>
    /// Contract for append-only lists of raw values. Each add with an expiration resets the list's
    /// time-to-live.
    /// </summary>
    public interface IListRedisProvider
    {
        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expiration">The expiration.</param>
        void Add(string key, RedisValue value, TimeSpan? expiration);

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expiration">The expiration.</param>
        Task AddAsync(string key, RedisValue value, TimeSpan? expiration);

        /// <summary>
        /// Finds all.
        /// </summary>
        /// <param name="key">The key.</param>
        RedisValue[] FindAll(string key);

        /// <summary>
        /// Finds all.
        /// </summary>
        /// <param name="key">The key.</param>
        Task<RedisValue[]> FindAllAsync(string key);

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
    }
}
