/*
 * Reads and writes doubles, floats and 16-, 32- and 64-bit integers at a byte offset in an array,
 * in a chosen byte order that defaults to little endian. Reads copy the bytes out with
 * ReadOrdered, and writes get them from BitConverter.GetBytes. Both pass them through Ordered,
 * which reverses them only when the requested order differs from the machine's, so the stored
 * layout does not depend on the platform.
 */
using System;

namespace ArcGIS.Core.Internal
{
    /// <summary>
    /// These auxiliary methods reproduce the behavior of the Java ByteBuffer class.
    /// </summary>
    internal static class ByteBuffer
    {
        /// <summary>
        /// Describes the order of bytes in the buffer; the machine's own order comes from
        /// BitConverter.IsLittleEndian.
        /// </summary>
        public enum ByteOrder { BigEndian, LittleEndian }

        /// <summary>
        /// Reads 8 bytes starting at offset. The offset plus 8 must fit within the buffer, or
        /// an exception is thrown.
        /// </summary>
        public static double ReadDouble(byte[] buffer, int offset, ByteOrder order = ByteOrder.LittleEndian)
        {
            return BitConverter.ToDouble(ReadOrdered(buffer, offset, 8, order), 0);
        }

        public static void WriteDouble(byte[] buffer, int offset, double v, ByteOrder order = ByteOrder.LittleEndian)
        {
            WriteBytes(buffer, offset, Ordered(BitConverter.GetBytes(v), order));
        }

        public static long ReadInt64(byte[] buffer, int offset, ByteOrder order = ByteOrder.LittleEndian)
        {
            return BitConverter.ToInt64(ReadOrdered(buffer, offset, 8, order), 0);
        }

        public static void WriteInt64(byte[] buffer, int offset, long v, ByteOrder order = ByteOrder.LittleEndian)
        {
            WriteBytes(buffer, offset, Ordered(BitConverter.GetBytes(v), order));
        }

        public static int ReadInt32(byte[] buffer, int offset, ByteOrder order = ByteOrder.LittleEndian)
        {
            return BitConverter.ToInt32(ReadOrdered(buffer, offset, 4, order), 0);
        }

        public static void WriteInt32(byte[] buffer, int offset, int v, ByteOrder order = ByteOrder.LittleEndian)
        {
            // On a little-endian machine, WriteInt32(buf, 0, 1, BigEndian) gets 01 00 00 00 from
            // GetBytes, Ordered reverses it to 00 00 00 01, and buf[0] to buf[3] receive those
            // bytes; ReadInt32 with BigEndian reverses them back and yields 1.
            WriteBytes(buffer, offset, Ordered(BitConverter.GetBytes(v), order));
        }

        public static short ReadInt16(byte[] buffer, int offset, ByteOrder order = ByteOrder.LittleEndian)
        {
            return BitConverter.ToInt16(ReadOrdered(buffer, offset, 2, order), 0);
        }

        public static void WriteInt16(byte[] buffer, int offset, short v, ByteOrder order = ByteOrder.LittleEndian)
        {
            WriteBytes(buffer, offset, Ordered(BitConverter.GetBytes(v), order));
        }

        public static float ReadFloat(byte[] buffer, int offset, ByteOrder order = ByteOrder.LittleEndian)
        {
            return BitConverter.ToSingle(ReadOrdered(buffer, offset, 4, order), 0);
        }

        public static void WriteFloat(byte[] buffer, int offset, float v, ByteOrder order = ByteOrder.LittleEndian)
        {
            WriteBytes(buffer, offset, Ordered(BitConverter.GetBytes(v), order));
        }

        public static byte ReadByte(byte[] buffer, int offset)
        {
            // A single byte has no order, so there is no order parameter; an offset outside the
            // array throws IndexOutOfRangeException.
            return buffer[offset];
        }

        public static void WriteByte(byte[] buffer, int offset, byte v)
        {
            buffer[offset] = v;
        }

        /// <summary>
        /// Helper method for the WriteXXX functions.
        /// This code assumes that the all the byte arrays obtained from BitConverter.GetBytes(...)
        /// are little endian, in the order from the least significant byte to the most significant.
        /// </summary>
        private static void WriteBytes(byte[] buffer, int offset, byte[] bytes)
        {
            // If offset plus the length runs past the end of the buffer, Array.Copy throws without
            // writing, so the buffer stays unchanged.
            Array.Copy(bytes, 0, buffer, offset, bytes.Length);
        }

        private static byte[] Ordered(byte[] bytes, ByteOrder order)
        {
            // Reverses in place; every caller passes a freshly created array, so no caller's data
            // is altered.
            if ((order == ByteOrder.LittleEndian) != BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        private static byte[] ReadOrdered(byte[] buffer, int offset, int count, ByteOrder order)
        {
            byte[] bytes = new byte[count];
            // Copying first keeps the reversal in Ordered away from the caller's buffer and lets
            // BitConverter read from index 0.
            Array.Copy(buffer, offset, bytes, 0, count);
            return Ordered(bytes, order);
        }

    }
}
