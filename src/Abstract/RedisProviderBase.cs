using System;
using System.Configuration;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace SELBEVAN.Redis.Abstract
{
    /// <summary>
    /// A base redis storage provider.
    /// </summary>
    public abstract class RedisProviderBase
    {
        /// <summary>
        /// The redis connection
        /// </summary>
        private readonly ConnectionMultiplexer connection;

        /// <summary>
        /// The database index
        /// </summary>
        private readonly int _db;

        /// <summary>
        /// Initializes a new instance of the <see cref="RedisProviderBase"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="db">The database index.</param>
        protected RedisProviderBase(string connectionString, int db)
        {
            // Connect blocks until the connection is made and throws if no server can be reached,
            // so constructing a provider can fail. The multiplexer is owned by this instance and
            // is never disposed here.
            connection = ConnectionMultiplexer.Connect(GetConnectionString(connectionString));
            // The default of -1 passed by the subclasses lets the multiplexer use the database
            // configured in the connection string.
            _db = db;
        }

        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <returns></returns>
        protected IDatabase GetDatabase()
        {
            // IDatabase is a lightweight handle, so fetching it on every call adds no extra
            // connection.
            return connection.GetDatabase(_db);
        }

        /// <summary>
        /// Gets the connection string with a specified key, or the key itself if no such connection string is configured.
        /// </summary>
        /// <param name="key">The key.</param>
        private static string GetConnectionString(string key)
        {
            // The argument is first looked up as a name in the configuration connection strings.
            // If no entry has that name, the argument itself is used as the connection string.
            return ConfigurationManager.ConnectionStrings[key]?.ConnectionString ?? key;
        }

        /// <summary>
        /// Deletes key from cache.
        /// </summary>
        /// <param name="key">The key.</param>
        protected void DeleteKey(string key)
        {
            // Deleting a key that is missing is not an error.
            GetDatabase().KeyDelete(key);
        }

        /// <summary>
        /// Deletes key from cache.
        /// </summary>
        /// <param name="key">The key.</param>
        protected async Task DeleteKeyAsync(string key)
        {
            await GetDatabase().KeyDeleteAsync(key);
        }
    }
}
