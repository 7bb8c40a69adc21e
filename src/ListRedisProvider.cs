using System;
using System.Threading.Tasks;

using SELBEVAN.Redis.Abstract;
using SELBEVAN.Redis.Interfaces;

using StackExchange.Redis;

namespace SELBEVAN.Redis
{
    /// <summary>
    /// Provider for lists of raw RedisValue items under a key. Values are stored as given, with no
    /// JSON conversion.
    /// </summary>
    public class ListRedisProvider : RedisProviderBase, IListRedisProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListRedisProvider"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="db">The database index.</param>
        public ListRedisProvider(string connectionString, int db) : base(connectionString, db)
        {
        }

        /// <summary>
        /// Determines whether the specified key has expiration.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public bool HasExpiration(string key)
        {
            // True only when the key exists and has a time-to-live. A missing key and a key that
            // never expires both give false.
            return GetDatabase().KeyTimeToLive(key).HasValue;
        }

        /// <summary>
        /// Determines whether the specified key has expiration.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public async Task<bool> HasExpirationAsync(string key)
        {
            return (await GetDatabase().KeyTimeToLiveAsync(key)).HasValue;
        }

        /// <summary>
        /// Sets the expiration.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="expiration">The expiration.</param>
        public void SetExpiration(string key, TimeSpan expiration)
        {
            // Setting an expiration on a missing key has no effect.
            GetDatabase().KeyExpire(key, expiration);
        }

        /// <summary>
        /// Sets the expiration.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="expiration">The expiration.</param>
        public async Task SetExpirationAsync(string key, TimeSpan expiration)
        {
            await GetDatabase().KeyExpireAsync(key, expiration);
        }


        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expiration">The expiration.</param>
        public void Add(string key, RedisValue value, TimeSpan? expiration)
        {
            IDatabase db = GetDatabase();
            // Appends to the tail, so FindAll returns items in insertion order. The list is
            // created when the key is missing.
            db.ListRightPush(key, value);

            // Push and expire are two separate commands, not atomic. If the process stops between
            // them, the list is left with no time-to-live.
            if (expiration != null)
            {
                // Each add resets the time-to-live, so a list that keeps receiving items keeps
                // being extended. With a null expiration, any existing time-to-live is left as it
                // is.
                db.KeyExpire(key, expiration);
            }
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expiration">The expiration.</param>
        public async Task AddAsync(string key, RedisValue value, TimeSpan? expiration)
        {
            IDatabase db = GetDatabase();
            await db.ListRightPushAsync(key, value);

            if (expiration != null)
            {
                await db.KeyExpireAsync(key, expiration);
            }
        }

        /// <summary>
        /// Finds all.
        /// </summary>
        /// <param name="key">The key.</param>
        public RedisValue[] FindAll(string key)
        {
            // With no range given, this reads the whole list. A missing key gives an empty array.
            return GetDatabase().ListRange(key);
        }

        /// <summary>
        /// Finds all.
        /// </summary>
        /// <param name="key">The key.</param>
        public async Task<RedisValue[]> FindAllAsync(string key)
        {
            return await GetDatabase().ListRangeAsync(key);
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
    }
}
