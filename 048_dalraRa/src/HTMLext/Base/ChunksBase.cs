using System.Collections.Generic;

namespace HTMLext.Base
{
    /// <summary>
    /// Database fragmented data
    /// </summary>
    public class ChunksBase <TPhrase> where TPhrase: IPhrase, new()
    {
        /// <summary>
        /// Guide to the data created
        /// </summary>
        private readonly IDictionary<string, IPhrase> mapChunks = new Dictionary<string, IPhrase>();
        /// <summary>
        /// Create a directory of data
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <returns>Successful/Unsuccessful</returns>
        public bool CreateSession(string key)
        {
            // Every member locks on this instance, so all sessions share one lock.
            lock (this)
            {
                // An existing key is left untouched and reported as false, so a session is never
                // reset here.
                if (mapChunks.ContainsKey(key))
                    return false;

                mapChunks.Add(key, new TPhrase());
                return true;
            }
        }
        /// <summary>
        /// Add to the list a new data 
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <param name="data">Added data</param>
        /// <returns>Successful/Unsuccessful</returns>
        public bool AddDataChunk(string key, byte[] data)
        {
            IPhrase chunks;
            lock (this)
            {
                // A missing session is created implicitly, so this always returns true.
                if (!mapChunks.ContainsKey(key))
                    mapChunks.Add(key, new TPhrase());
                chunks = mapChunks[key];
            }
            // The append runs outside the dictionary lock and is serialized per session instead.
            lock (chunks)
                chunks.AddChunk(data);
            return true;
        }
        /// <summary>
        /// Get access to the aggregate data
        /// </summary>
        /// <param name="key">Access Key</param>
        /// <returns>Data</returns>
        public byte[] GetData(string key)
        {
            IPhrase chunks;
            lock (this)
            {
                // An unknown key gives null instead of an empty array.
                if (!mapChunks.ContainsKey(key))
                    return null;
                chunks = mapChunks[key];
            }
            // Aggregation runs outside the lock on whatever chunks the session holds at that
            // moment.
            return chunks.GetData();
        }
        /// <summary>
        /// Ended the process of working with aggregated data
        /// </summary>
        /// <param name="key">Access Key</param>
        public void CloseSession(string key)
        {
            // Removing a key that is absent does nothing.
            lock (this)
                mapChunks.Remove(key);
        }
        /// <summary>
        /// Removed all the data
        /// </summary>
        public void Clean()
        {
            lock (this)
                mapChunks.Clear();
        }
    }
}
