using System;
using System.Threading.Tasks;

namespace SELBEVAN.Redis.Interfaces
{
    /// <summary>
    /// Contract for cached types that carry their own key. Set and Delete use model.Key, while Get
    /// takes the key explicitly.
    /// </summary>
    public interface IRedisProvider<T> where T : IKey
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
        /// Inserts new object in cache
        /// </summary>
        /// <param name="model">Object to save in cache</param>
        /// <param name="expiration">Cache expire time</param>
        void Set(T model, TimeSpan? expiration);

        /// <summary>
        /// Inserts new object in cache
        /// </summary>
        /// <param name="model">Object to save in cache</param>
        /// <param name="expiration">Cache expire time</param>
        Task SetAsync(T model, TimeSpan? expiration);

        /// <summary>
        /// Deletes the key.
        /// </summary>
        /// <param name="model">The object to delete.</param>
        void Delete(T model);

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="model">The object to delete.</param>
        Task DeleteAsync(T model);
    }
}
