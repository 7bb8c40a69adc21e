using System;
using System.Threading.Tasks;

using Xunit;

namespace SELBEVAN.Redis.Tests
{
    /// <summary>
    /// Tests of <see cref="TypedRedisProvider{T}"/> against the real server.
    /// </summary>
    public class TypedRedisProviderTests
    {
        private readonly TypedRedisProvider<Person> provider = new TypedRedisProvider<Person>(TestRedis.Connection, TestRedis.Db);

        /// <summary>
        /// A value is stored, read back and deleted, in both forms.
        /// </summary>
        [Fact]
        public async Task SetGetDelete_RoundTripsAValue()
        {
            string key = TestRedis.NewKey();
            provider.Set(new Person { Name = "Ann" }, key, null);
            Assert.Equal("Ann", provider.Get(key).Name);
            provider.Delete(key);
            Assert.Null(provider.Get(key));

            await provider.SetAsync(new Person { Name = "Bob" }, key, TimeSpan.FromMinutes(1));
            Assert.Equal("Bob", (await provider.GetAsync(key)).Name);
            Assert.True(TestRedis.Raw.KeyTimeToLive(key).HasValue);
            await provider.DeleteAsync(key);
            Assert.Null(await provider.GetAsync(key));
        }

        /// <summary>
        /// GetOrAdd and GetOrAddAsync load and store on a miss, and return the stored value on a hit.
        /// </summary>
        [Fact]
        public async Task GetOrAdd_LoadsOnMissOnly()
        {
            string key = TestRedis.NewKey();
            int calls = 0;
            Func<Person> load = () => { calls++; return new Person { Name = "Ann" }; };

            Assert.Equal("Ann", provider.GetOrAdd(key, load, TimeSpan.FromMinutes(1)).Name);
            Assert.Equal("Ann", provider.GetOrAdd(key, load, TimeSpan.FromMinutes(1)).Name);
            Assert.Equal(1, calls);
            provider.Delete(key);

            Assert.Equal("Ann", (await provider.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1))).Name);
            Assert.Equal("Ann", (await provider.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1))).Name);
            Assert.Equal(2, calls);
            Assert.True(TestRedis.Raw.KeyTimeToLive(key).HasValue);
            provider.Delete(key);
        }

        /// <summary>
        /// With a value type, a miss calls the loader, stores and returns its value, and the next call reads it back.
        /// </summary>
        [Fact]
        public async Task GetOrAdd_LoadsAValueTypeOnMiss()
        {
            TypedRedisProvider<int> numbers = new TypedRedisProvider<int>(TestRedis.Connection, TestRedis.Db);
            string key = TestRedis.NewKey();
            int calls = 0;
            Func<int> load = () => ++calls * 42;

            Assert.Equal(42, numbers.GetOrAdd(key, load, TimeSpan.FromMinutes(1)));
            Assert.Equal(42, numbers.GetOrAdd(key, load, TimeSpan.FromMinutes(1)));
            Assert.Equal("42", (string)TestRedis.Raw.StringGet(key));
            numbers.Delete(key);

            Assert.Equal(84, await numbers.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1)));
            Assert.Equal(84, await numbers.GetOrAddAsync(key, load, TimeSpan.FromMinutes(1)));
            Assert.Equal(2, calls);
            numbers.Delete(key);
        }
    }
}
