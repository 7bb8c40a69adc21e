using System;
using System.Threading.Tasks;

using SELBEVAN.Redis.Abstract;
using SELBEVAN.Redis.Interfaces;

namespace SELBEVAN.Redis
{
    /// <summary>
    /// Interacts with redis objects of type T
    /// </summary>
    /// <seealso cref="SELBEVAN.Redis.Abstract.TypedRedisProviderBase{T}" />
    /// <seealso cref="SELBEVAN.Redis.Interfaces.IRedisProvider{T}" />
    public class RedisProvider<T> : TypedRedisProviderBase<T>, IRedisProvider<T> where T : IKey
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RedisProvider{T}"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="db">The database index.</param>
        public RedisProvider(string connectionString, int db = -1) : base(connectionString, db)
        {
        }

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="model">The object to delete.</param>
        public virtual void Delete(T model)
        {
            // The entry is found by the model's own Key. A null model throws before the store is
            // reached.
            DeleteKey(model.Key);
        }

        /// <summary>
        /// Deletes identified object.
        /// </summary>
        /// <param name="model">The object to delete.</param>
        public virtual async Task DeleteAsync(T model)
        {
            await DeleteKeyAsync(model.Key);
        }

        /// <summary>
        /// Inserts new object in cache
        /// </summary>
        /// <param name="model">Object to save in cache</param>
        /// <param name="expiration">Cache expire time</param>
        public virtual void Set(T model, TimeSpan? expiration = null)
        {
            // Unlike the general provider's Set, this does not skip a null or empty Key. The key
            // is passed straight to the store.
            SetBase(model, model.Key, expiration);
        }

        /// <summary>
        /// Inserts new object in cache
        /// </summary>
        /// <param name="model">Object to save in cache</param>
        /// <param name="expiration">Cache expire time</param>
        public virtual async Task SetAsync(T model, TimeSpan? expiration = null)
        {
            // The key comes from the model, so changing a model's Key writes a new entry and
            // leaves the old entry in place.
            await SetBaseAsync(model, model.Key, expiration);
        }
    }
}
