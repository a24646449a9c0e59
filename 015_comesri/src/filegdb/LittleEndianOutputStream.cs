/*
 * Wraps a Stream and writes integers and floating-point values to it, least significant byte
 * first. WriteFloat and WriteDouble reuse WriteInt and WriteLong on the values' IEEE bit patterns,
 * so all multi-byte writes share one byte order. The static SetLong writes the same eight-byte
 * layout into an existing array instead of the stream. Disposing this object disposes the wrapped
 * stream.
 */
using System;
using System.IO;

namespace com.esri.filegdb
{
    internal sealed class LittleEndianOutputStream : IDisposable
    {
        private readonly Stream stream;
        internal LittleEndianOutputStream(Stream stream)
        {
            this.stream = stream;
        }
        /// <summary>
        /// Only the low eight bits of b are written; the cast drops the rest.
        /// </summary>
        internal void Write(int b)
        {
            lock (this)
            {
              stream.WriteByte((byte)b);
            }
        }
        internal void Write(byte[] data, int offset, int length)
        {
            lock (this)
            {
              stream.Write(data, offset, length);
            }
        }
        internal void Write(byte[] data)
        {
            Write(data, 0, data.Length);
        }
        internal void WriteShort(int s)
        {
          // The low byte comes first, so 0x1234 is written as 0x34 and then 0x12.
          stream.WriteByte((byte)s);
          stream.WriteByte((byte) (s >> 8));
        }
        internal void WriteInt(int i)
        {
          stream.WriteByte((byte)i);
          stream.WriteByte((byte) (i >> 8));
          stream.WriteByte((byte) (i >> 16));
          stream.WriteByte((byte) (i >> 24));
        }
        internal void WriteLong(long l)
        {
          stream.WriteByte((byte) l);
          stream.WriteByte((byte) (int) (l >> 8));
          stream.WriteByte((byte) (int) (l >> 16));
          stream.WriteByte((byte) (int) (l >> 24));
          stream.WriteByte((byte) (int) (l >> 32));
          stream.WriteByte((byte) (int) (l >> 40));
          stream.WriteByte((byte) (int) (l >> 48));
          stream.WriteByte((byte) (int) (l >> 56));
        }
        internal void WriteFloat(float f)
        {
          // The float's raw IEEE bits are written as four little-endian bytes, so NaN payloads and
          // negative zero keep their exact pattern.
          WriteInt(BitConverter.SingleToInt32Bits(f));
        }
        internal void WriteDouble(double d)
        {
          WriteLong(BitConverter.DoubleToInt64Bits(d));
        }
        
        /// <summary>
        /// The stream passed to the constructor is owned here and closed with this object.
        /// </summary>
        public void Dispose()
        {
          stream.Dispose();
        }

        /// <summary>
        /// Patches eight bytes at off in the same order as WriteLong. The array must have at least
        /// off + 8 elements, or the indexer throws partway through.
        /// </summary>
        internal static void SetLong(byte[] bytes, long off, long l)
        {
          bytes[off++] = (byte) l;
          bytes[off++] = (byte) (int) (l >> 8);
          bytes[off++] = (byte) (int) (l >> 16);
          bytes[off++] = (byte) (int) (l >> 24);
          bytes[off++] = (byte) (int) (l >> 32);
          bytes[off++] = (byte) (int) (l >> 40);
          bytes[off++] = (byte) (int) (l >> 48);
          bytes[off++] = (byte) (int) (l >> 56);
        }
    }
}
