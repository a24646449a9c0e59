/*
 * Reads and writes values one after another in a byte array, at a position that may not pass the
 * limit. Every Get and Put gets its bytes from Next, which checks that enough room is left before
 * the limit and then moves the position on. An access that would pass the limit throws before
 * touching the array and leaves the position as it was. Values wider than one byte follow Order.
 * The base Buffer is given the array's length as its size.
 */
using System;
using System.Buffers.Binary;

namespace com.esri.nio
{
    /// <summary>
    /// A byte buffer over an array, read and written at its position in the chosen byte order
    /// (big-endian until Order is set).
    /// </summary>
    internal sealed class ByteBuffer : Buffer
    {
        internal enum ByteOrder
        {
            BIG_ENDIAN,
            LITTLE_ENDIAN
        }

        /// <summary>
        /// Wrap keeps the caller's own array here without copying it, so writes through this buffer
        /// show up in that array.
        /// </summary>
        private readonly byte[] hb;

        private ByteBuffer(byte[] array) : base(array.Length)
        {
            hb = array;
        }

        internal static ByteBuffer Allocate(int capacity)
        {
            return new ByteBuffer(new byte[capacity]);
        }

        internal static ByteBuffer Wrap(byte[] array)
        {
            return new ByteBuffer(array);
        }

        /// <summary>
        /// Applies to every multi-byte get and put; single bytes and byte arrays are copied as they
        /// are.
        /// </summary>
        internal ByteOrder Order { get; set; } = ByteOrder.BIG_ENDIAN;

        internal override bool IsReadOnly => false;

        /// <summary>
        /// The backing array (all of it, whatever the position and limit).
        /// </summary>
        internal byte[] Array => hb;

        private bool Little => Order == ByteOrder.LITTLE_ENDIAN;

        /// <summary>
        /// Returns where the next size bytes start and moves the position past them. With position
        /// 6, limit 8 and size 4 it throws and the position stays at 6.
        /// </summary>
        private int Next(int size)
        {
            if (limit - position < size)
                throw new InvalidOperationException("buffer underflow");
            int p = position;
            position += size;
            return p;
        }

        internal byte Get() => hb[Next(1)];

        internal ByteBuffer Get(byte[] dst)
        {
            System.Array.Copy(hb, Next(dst.Length), dst, 0, dst.Length);
            return this;
        }

        internal short GetShort()
        {
            var s = hb.AsSpan(Next(2), 2);
            return Little ? BinaryPrimitives.ReadInt16LittleEndian(s) : BinaryPrimitives.ReadInt16BigEndian(s);
        }

        internal int GetInt()
        {
            var s = hb.AsSpan(Next(4), 4);
            return Little ? BinaryPrimitives.ReadInt32LittleEndian(s) : BinaryPrimitives.ReadInt32BigEndian(s);
        }

        /// <summary>
        /// The four bytes are read as an int in the current order, and their bits are then taken as
        /// a float.
        /// </summary>
        internal float GetFloat() => BitConverter.Int32BitsToSingle(GetInt());

        internal double GetDouble()
        {
            var s = hb.AsSpan(Next(8), 8);
            return Little ? BinaryPrimitives.ReadDoubleLittleEndian(s) : BinaryPrimitives.ReadDoubleBigEndian(s);
        }

        internal ByteBuffer Put(byte b)
        {
            hb[Next(1)] = b;
            return this;
        }

        internal ByteBuffer Put(byte[] src)
        {
            System.Array.Copy(src, 0, hb, Next(src.Length), src.Length);
            return this;
        }

        /// <summary>
        /// Copies the remaining bytes of src here; both positions move on by that count.
        /// </summary>
        internal ByteBuffer Put(ByteBuffer src)
        {
            // Arguments are evaluated left to right, so src.Next moves src's position before this
            // buffer's room is checked by Next(n).
            int n = src.Remaining;
            System.Array.Copy(src.hb, src.Next(n), hb, Next(n), n);
            return this;
        }

        internal ByteBuffer PutInt(int v)
        {
            var s = hb.AsSpan(Next(4), 4);
            if (Little)
                BinaryPrimitives.WriteInt32LittleEndian(s, v);
            else
                BinaryPrimitives.WriteInt32BigEndian(s, v);
            return this;
        }
    }
}
