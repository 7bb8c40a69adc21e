using System;

using SELBEVAN.Redis.Interfaces;

using StackExchange.Redis;

namespace SELBEVAN.Redis.Tests
{
    /// <summary>
    /// Where the tests find the Redis server, and the keys and database they keep to.
    /// </summary>
    internal static class TestRedis
    {
        /// <summary>
        /// The connection string, from SELBEVAN_REDIS, else a server on loopback.
        /// </summary>
        public static readonly string Connection = Environment.GetEnvironmentVariable("SELBEVAN_REDIS") ?? "127.0.0.1:6379";

        /// <summary>
        /// The database index the tests write to.
        /// </summary>
        public const int Db = 9;

        private static readonly Lazy<ConnectionMultiplexer> raw = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(Connection));

        /// <summary>
        /// The tests' database, reached directly to check what a provider wrote.
        /// </summary>
        public static IDatabase Raw => raw.Value.GetDatabase(Db);

        /// <summary>
        /// Makes a key that no other test or data uses.
        /// </summary>
        public static string NewKey() => "selbevan-tests:" + Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// A class value to cache.
    /// </summary>
    public class Person
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the age.
        /// </summary>
        public int Age { get; set; }
    }

    /// <summary>
    /// A value that carries its own key.
    /// </summary>
    public class KeyedPerson : Person, IKey
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        public string Key { get; set; }
    }
}
