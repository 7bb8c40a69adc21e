using System;
using System.Threading.Tasks;

using SELBEVAN.Redis;
using SELBEVAN.Redis.Interfaces;

namespace Example
{
    /// <summary>
    /// A city, cached by its own key.
    /// </summary>
    public class City : IKey
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the population.
        /// </summary>
        public int Population { get; set; }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key => "example:city:" + Name;
    }

    /// <summary>
    /// Uses each provider, connected by the name "Redis" from App.config.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Stores, reads back and deletes a few values through each provider.
        /// </summary>
        public static async Task Main()
        {
            GeneralRedisProvider general = new GeneralRedisProvider("Redis");
            general.Set(new City { Name = "Lyon", Population = 522000 }, "example:general", TimeSpan.FromMinutes(5));
            City lyon = general.Get<City>("example:general");
            Console.WriteLine($"general: {lyon.Name}, {lyon.Population}");
            string loaded = await general.GetOrAddAsync("example:loaded", () => Task.FromResult("loaded once"), TimeSpan.FromMinutes(5));
            Console.WriteLine($"general GetOrAddAsync: {loaded}");
            general.Delete("example:general");
            general.Delete("example:loaded");

            TypedRedisProvider<int> typed = new TypedRedisProvider<int>("Redis");
            int answer = typed.GetOrAdd("example:typed", () => 42, TimeSpan.FromMinutes(5));
            Console.WriteLine($"typed GetOrAdd: {answer}");
            typed.Delete("example:typed");

            RedisProvider<City> keyed = new RedisProvider<City>("Redis");
            City porto = new City { Name = "Porto", Population = 232000 };
            keyed.Set(porto);
            City read = keyed.Get(porto.Key);
            Console.WriteLine($"keyed: {read.Name}, {read.Population}");
            keyed.Delete(porto);

            ListRedisProvider list = new ListRedisProvider("Redis", -1);
            foreach (string item in new[] { "first", "second", "third" })
            {
                list.Add("example:list", item, TimeSpan.FromMinutes(5));
            }

            Console.WriteLine($"list FindAll: {string.Join(", ", list.FindAll("example:list"))}");
            list.Delete("example:list");
        }
    }
}
