/*
 * Reads a whole seekable stream into an array, and copies one stream to another through a 16 KiB
 * buffer, optionally closing both afterwards while discarding close errors.
 */
using System.IO;

namespace com.esri.util
{
    internal static class IOUtilities
    {
        internal const int BUFFER_SZ = 1024 * 16;
        internal static byte[] readFully(System.IO.Stream stream)
        {
            // Requires a seekable stream, because Length must be known. A single Read may return
            // fewer bytes than asked for, so reads repeat until the buffer is full or the stream ends.
            byte[] buff = new byte[stream.Length];
            int off = 0, n;
            while (off < buff.Length && (n = stream.Read(buff, off, buff.Length - off)) > 0)
            {
                off += n;
            }
            // If the stream ends before Length bytes, the rest of the buffer stays zero.
            return buff;
        }

        /// <summary>
        /// Closes both streams when done.
        /// </summary>
        internal static long copy(System.IO.Stream src, System.IO.Stream dst)
        {
            return copy(src, dst, true);
        }

        /// <summary>
        /// Null streams throw IOException before anything is read; the result is the number of
        /// bytes written to dst.
        /// </summary>
        internal static long copy(System.IO.Stream src, System.IO.Stream dst, bool close)
        {
            if (src == null)
            {
                throw new System.IO.IOException("input is null");
            }

            if (dst == null)
            {
                throw new System.IO.IOException("output is null");
            }

            long count = 0;
            try
            {
                var buffer = new byte[BUFFER_SZ];
                int n = -1;
                while ((n = src.Read(buffer, 0, buffer.Length)) > 0)
                {
                    dst.Write(buffer, 0, n);
                    count += n;
                }

                dst.Flush();
                return count;
            }
            catch (System.IO.IOException)
            {
                throw;
            }
            finally
            {
                // Runs on success and failure alike; close errors are dropped, so an error from
                // the copy itself is the one that propagates.
                if (close)
                {
                    closeWithoutException(src);
                    closeWithoutException(dst);
                }
            }
        }

        /// <summary>
        /// Returns a close failure instead of throwing it, and null on success or a null stream;
        /// only IOException is caught.
        /// </summary>
        internal static System.IO.IOException closeWithoutException(System.IO.Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            try
            {
                stream.Close();
                return null;
            }
            catch (System.IO.IOException ex)
            {
                return ex;
            }
        }
    }
}
