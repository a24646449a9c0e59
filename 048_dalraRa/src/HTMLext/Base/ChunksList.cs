using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace HTMLext.Base
{
    /// <summary>
    /// Collection of data parts
    /// </summary>
    public abstract class ChunksList : IPhrase, IEnumerable
    {
        /// <summary>
        /// Filling with data from file
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>Completion code</returns>
        public abstract bool Form(string fileName);
        /// <summary>
        /// Get the aggregate data
        /// </summary>
        /// <returns>Big chunk of data</returns>
        public abstract byte[] GetData();
        /// <summary>
        /// Add to the list aggregated data
        /// </summary>
        /// <param name="chunk"></param>
        /// <returns>The modified aggregate</returns>
        public IPhrase AddChunk(byte[] chunk)
        {
            // The chunk array is stored by reference, so changing it after the call changes what
            // GetData later aggregates.
            list.Add(chunk);
            return this;
        }
        /// <summary>
        /// The direct output of the accumulated data ready-stream
        /// </summary>
        /// <returns>Stream Data</returns>
        public MemoryStream GetDataStream()
        {
            // Each call builds a fresh stream over a new aggregate; the stream starts at position
            // zero.
            return new MemoryStream(GetData());
        }
        /// <summary>
        /// Method compatible with the protocol IEnumerable.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // The enumerator yields the stored byte[] chunks in the order they were added.
            return list.GetEnumerator();
        }
        /// <summary>
        /// The collection of data parts
        /// </summary>
        protected List<byte[]> list = new List<byte[]>();
    }
}
