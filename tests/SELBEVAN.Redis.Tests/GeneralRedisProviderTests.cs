using System;
using System.Threading.Tasks;

using Xunit;

namespace SELBEVAN.Redis.Tests
{
    /// <summary>
    /// Tests of <see cref="GeneralRedisProvider"/> against the real server.
    /// </summary>
    public class GeneralRedisProviderTests
    {
        private readonly GeneralRedisProvider provider = new GeneralRedisProvider(TestRedis.Connection, TestRedis.Db);

        /// <summary>
        /// A class value is stored, read back and deleted, in both forms.
        /// </summary>
        [Fact]
        public async Task SetGetDelete_RoundTripsAClassValue()
        {
            string key = TestRedis.NewKey();
            provider.Set(new Person { Name = "Ann", Age = 30 }, key);
            Assert.Equal("Ann", provider.Get<Person>(key).Name);
            provider.Delete(key);
            Assert.Null(provider.Get<Person>(key));

            await provider.SetAsync(new Person { Name = "Bob", Age = 40 }, key);
            Assert.Equal(40, (await provider.GetAsync<Person>(key)).Age);
            await provider.DeleteAsync(key);
            Assert.Null(await provider.GetAsync<Person>(key));
        }

        /// <summary>
        /// An empty key reads default, writes nothing and loads nothing.
        /// </summary>
        [Fact]
        public async Task EmptyKey_GivesDefaultAndWritesNothing()
        {
            TestRedis.Raw.KeyDelete(string.Empty);
            provider.Set(new Person { Name = "Ann" }, string.Empty);
            await provider.SetAsync(new Person { Name = "Ann" }, string.Empty);
            Assert.False(TestRedis.Raw.KeyExists(string.Empty));

            Assert.Null(provider.Get<Person>(string.Empty));
            Assert.Equal(0, await provider.GetAsync<int>(null));
            bool called = false;
            Assert.Null(await provider.GetOrAddAsync(string.Empty, () => { called = true; return new Person(); }, TimeSpan.FromMinutes(1)));
            Assert.False(called);
        }

        /// <summary>
        /// An expiration gives the key a time-to-live; a null one leaves none, even over a key that had one.
        /// </summary>
        [Fact]
        public async Task Set_WithExpiration_SetsTimeToLive_AndNullClearsIt()
        {
            string key = TestRedis.NewKey();
            provider.Set(1, key, TimeSpan.FromMinutes(5));
            Assert.InRange(TestRedis.Raw.KeyTimeToLive(key).Value, TimeSpan.FromMinutes(4), TimeSpan.FromMinutes(5));

            await provider.SetAsync(2, key, null);
            Assert.Null(TestRedis.Raw.KeyTimeToLive(key));
            Assert.Equal(2, provider.Get<int>(key));
            provider.Delete(key);
        }

        /// <summary>
        /// With an async loader: a miss loads and stores, a hit does not load, a null is stored only when asked.
        /// </summary>
        [Fact]
        public async Task GetOrAddAsync_AsyncLoader_LoadsOnMissOnly()
        {
            string key = TestRedis.NewKey();
            int calls = 0;
            Func<Task<Person>> load = () => { calls++; return Task.FromResult(new Person { Name = "Ann" }); };

            Assert.Equal("Ann", (await provider.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1))).Name);
            Assert.True(TestRedis.Raw.KeyTimeToLive(key).HasValue);
            Assert.Equal("Ann", (await provider.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1))).Name);
            Assert.Equal(1, calls);
            provider.Delete(key);

            Assert.Null(await provider.GetOrAddAsync(key, () => Task.FromResult<Person>(null), TimeSpan.FromMinutes(1)));
            Assert.False(TestRedis.Raw.KeyExists(key));
            await provider.GetOrAddAsync(key, () => Task.FromResult<Person>(null), TimeSpan.FromMinutes(1), saveNullResults: true);
            Assert.Equal("null", (string)TestRedis.Raw.StringGet(key));
            provider.Delete(key);
        }

        /// <summary>
        /// With a sync loader: a miss loads and stores, a hit does not load, a null is stored only when asked.
        /// </summary>
        [Fact]
        public async Task GetOrAddAsync_SyncLoader_LoadsOnMissOnly()
        {
            string key = TestRedis.NewKey();
            int calls = 0;
            Func<Person> load = () => { calls++; return new Person { Name = "Ann" }; };

            Assert.Equal("Ann", (await provider.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1))).Name);
            Assert.True(TestRedis.Raw.KeyTimeToLive(key).HasValue);
            Assert.Equal("Ann", (await provider.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1))).Name);
            Assert.Equal(1, calls);
            provider.Delete(key);

            Assert.Null(await provider.GetOrAddAsync(key, () => (Person)null, TimeSpan.FromMinutes(1)));
            Assert.False(TestRedis.Raw.KeyExists(key));
            await provider.GetOrAddAsync(key, () => (Person)null, TimeSpan.FromMinutes(1), saveNullResults: true);
            Assert.Equal("null", (string)TestRedis.Raw.StringGet(key));
            provider.Delete(key);
        }
    }
}
