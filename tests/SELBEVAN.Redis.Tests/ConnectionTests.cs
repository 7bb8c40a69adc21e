using System;

using Xunit;

namespace SELBEVAN.Redis.Tests
{
    /// <summary>
    /// How a provider finds its server and database.
    /// </summary>
    public class ConnectionTests
    {
        private readonly GeneralRedisProvider provider = new GeneralRedisProvider(TestRedis.Connection, TestRedis.Db);

        /// <summary>
        /// A connection-string name from the test assembly's config file resolves to its connection string.
        /// </summary>
        [Fact]
        public void ConnectionStringName_ResolvesFromTheConfigFile()
        {
            string key = TestRedis.NewKey();
            GeneralRedisProvider byName = new GeneralRedisProvider("TestRedis", TestRedis.Db);
            byName.Set("by name", key, TimeSpan.FromMinutes(1));
            Assert.Equal("by name", provider.Get<string>(key));
            byName.Delete(key);
        }

        /// <summary>
        /// A raw connection string is used as it is, its default database included when no index is given.
        /// </summary>
        [Fact]
        public void RawConnectionString_IsUsedAsItIs()
        {
            string key = TestRedis.NewKey();
            ListRedisProvider raw = new ListRedisProvider(TestRedis.Connection + ",defaultDatabase=" + TestRedis.Db, -1);
            raw.Add(key, "raw", TimeSpan.FromMinutes(1));
            Assert.Equal("raw", (string)TestRedis.Raw.ListGetByIndex(key, 0));
            raw.Delete(key);
        }

        /// <summary>
        /// The database index selects the database: a value written under one index is not seen under another.
        /// </summary>
        [Fact]
        public void DatabaseIndex_SelectsTheDatabase()
        {
            string key = TestRedis.NewKey();
            provider.Set(7, key, TimeSpan.FromMinutes(1));
            Assert.Equal(0, new TypedRedisProvider<int>(TestRedis.Connection, TestRedis.Db + 1).Get(key));
            Assert.Equal(7, new TypedRedisProvider<int>(TestRedis.Connection, TestRedis.Db).Get(key));
            provider.Delete(key);
        }
    }
}
