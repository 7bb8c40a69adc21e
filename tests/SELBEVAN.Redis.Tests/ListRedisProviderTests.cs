using System;
using System.Linq;
using System.Threading.Tasks;

using Xunit;

namespace SELBEVAN.Redis.Tests
{
    /// <summary>
    /// Tests of <see cref="ListRedisProvider"/> against the real server.
    /// </summary>
    public class ListRedisProviderTests
    {
        private readonly ListRedisProvider provider = new ListRedisProvider(TestRedis.Connection, TestRedis.Db);

        /// <summary>
        /// Add and AddAsync append in order, FindAll reads the whole list, Delete removes it.
        /// </summary>
        [Fact]
        public async Task Add_AppendsInOrder_FindAllReadsThem_DeleteRemoves()
        {
            string key = TestRedis.NewKey();
            provider.Add(key, "a", null);
            await provider.AddAsync(key, "b", null);
            provider.Add(key, 3, null);

            Assert.Equal(new[] { "a", "b", "3" }, provider.FindAll(key).Select(v => (string)v));
            Assert.Equal(3, (await provider.FindAllAsync(key)).Length);
            Assert.False(provider.HasExpiration(key));

            provider.Delete(key);
            Assert.Empty(provider.FindAll(key));
            await provider.AddAsync(key, "c", null);
            await provider.DeleteAsync(key);
            Assert.Empty(await provider.FindAllAsync(key));
        }

        /// <summary>
        /// An add with an expiration sets a time-to-live, one without leaves it, and SetExpiration sets it on a list.
        /// </summary>
        [Fact]
        public async Task Expirations_AreSetByAddAndSetExpiration()
        {
            string key = TestRedis.NewKey();
            provider.Add(key, "a", TimeSpan.FromMinutes(5));
            Assert.True(provider.HasExpiration(key));
            await provider.AddAsync(key, "b", null);
            Assert.True(await provider.HasExpirationAsync(key));
            provider.Delete(key);

            await provider.AddAsync(key, "a", TimeSpan.FromMinutes(5));
            Assert.True(provider.HasExpiration(key));
            provider.Delete(key);

            provider.Add(key, "a", null);
            Assert.False(await provider.HasExpirationAsync(key));
            provider.SetExpiration(key, TimeSpan.FromMinutes(2));
            Assert.InRange(TestRedis.Raw.KeyTimeToLive(key).Value, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(2));
            await provider.SetExpirationAsync(key, TimeSpan.FromMinutes(7));
            Assert.InRange(TestRedis.Raw.KeyTimeToLive(key).Value, TimeSpan.FromMinutes(6), TimeSpan.FromMinutes(7));
            provider.Delete(key);
        }
    }
}
