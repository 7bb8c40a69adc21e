namespace SELBEVAN.Redis.Interfaces
{
    /// <summary>
    /// Lets a cached type supply its own storage key. Two objects with the same Key overwrite each
    /// other's entry.
    /// </summary>
    public interface IKey
    {
        /// <summary>
        /// Gets the key.
        /// </summary>
        string Key { get; }
    }
}
