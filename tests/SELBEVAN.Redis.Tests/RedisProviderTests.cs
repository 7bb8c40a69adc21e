using System.Threading.Tasks;

using Xunit;

namespace SELBEVAN.Redis.Tests
{
    /// <summary>
    /// Tests of <see cref="RedisProvider{T}"/>, whose values carry their own key.
    /// </summary>
    public class RedisProviderTests
    {
        private readonly RedisProvider<KeyedPerson> provider = new RedisProvider<KeyedPerson>(TestRedis.Connection, TestRedis.Db);

        /// <summary>
        /// Set stores under the model's key, Get reads it back by that key, Delete removes it, in both forms.
        /// </summary>
        [Fact]
        public async Task SetGetDelete_UseTheModelsKey()
        {
            KeyedPerson ann = new KeyedPerson { Key = TestRedis.NewKey(), Name = "Ann" };
            provider.Set(ann);
            Assert.True(TestRedis.Raw.KeyExists(ann.Key));
            Assert.Equal("Ann", provider.Get(ann.Key).Name);
            provider.Delete(ann);
            Assert.Null(provider.Get(ann.Key));

            await provider.SetAsync(ann);
            Assert.Equal("Ann", (await provider.GetAsync(ann.Key)).Name);
            await provider.DeleteAsync(ann);
            Assert.False(TestRedis.Raw.KeyExists(ann.Key));
        }
    }
}
