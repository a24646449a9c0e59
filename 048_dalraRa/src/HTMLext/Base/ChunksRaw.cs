using System;

namespace HTMLext.Base
{
    /// <summary>
    /// Collection of data, splitting it into equal parts, port accepted 
    /// </summary>
    public class ChunksRaw: ChunksList
    {
        /// <summary>
        /// Filling with data from file
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>Completion code</returns>
        public override bool Form(string fileName)
        {
            try
            {
                // The whole file is read into memory first and then split, so peak memory is about
                // twice the file size.
                var data = Utilities.FileToBytes(fileName);
                var len = data.Length;
                const int chunklen = 1024 * 1024; // 1 MB Chunk
                // Chunks are 1 MB except the last: a 2.5 MB file gives 1 MB, 1 MB and 0.5 MB. An
                // empty file adds no chunks and still returns true.
                for (int i = 0; i < len; i += chunklen)
                {
                    var cl = Math.Min(chunklen, len - i);
                    var dt = new byte[cl];
                    Array.Copy(data, i, dt, 0, cl);
                    list.Add(dt);
                }
                return true;
            }
            catch (Exception)
            {
                // Any read or copy failure is reported only as false; chunks already added stay in
                // the list.
                return false;
            }
        }
        /// <summary>
        /// Get the aggregate data
        /// </summary>
        /// <returns>File content, byte array</returns>
        public override byte[] GetData()
        {
            // The first pass sums the lengths so the result can be allocated once. The second pass
            // copies the chunks in list order.
            int len = 0;
            foreach (var b in list)
                len += b.Length;

            var data = new byte[len];
            var curlen = 0;
            foreach (var b in list)
            {
                var cl = b.Length;
                Array.Copy(b, 0, data, curlen, cl);
                curlen += cl;
            }
            return data;
        }
    }
}
