namespace AvDLL
{
    /// <summary>
    /// An interface to a set of filter keys to be used with the Annotator for pub/sub messaging.
    /// </summary>
    public interface IFilterSet
    {
        /// <summary>
        /// Adds a list of filter keys to the set.
        /// </summary>
        /// <param name="keys">The keys to add.</param>
        void AddAll(byte[][] keys);

        /// <summary>
        /// Adds a filter key to the set.
        /// </summary>
        /// <param name="key">The key to add.</param>
        void Add(byte[] key);

        /// <summary>
        /// Removes a filter key from the set.
        /// </summary>
        /// <param name="key">The key to remove.</param>
        void Remove(byte[] key);

        /// <summary>
        /// Checks if the set contains the provided key.
        /// </summary>
        /// <param name="key">The key to look for.</param>
        /// <returns>Whether the key is present or not</returns>
        bool Contains(byte[] key);

        /// <summary>
        /// Removes all filter keys from the set.
        /// </summary>
        void RemoveAll();
    }
}
