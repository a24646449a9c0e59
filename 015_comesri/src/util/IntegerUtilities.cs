/*
 * Bit helpers on unsigned values: rotation, trailing-zero count and population count, each using
 * shifts and masks rather than a per-bit loop.
 */
namespace com.esri.util
{
    internal static class IntegerUtilities
    {
        /// <summary>
        /// C# masks a uint shift count to 5 bits, so -distance acts as 32 - distance; e.g. distance
        /// 8 shifts right by 24.
        /// </summary>
        internal static uint rotateLeft(uint i, int distance) { return (i << distance) | (i >> -distance); }
        internal static int numberOfTrailingZeros(ulong i)
        {
            if (i == 0)
            {
                return 64;
            }

            // Starting at 63, each halving subtracts when the lower part holds a set bit; e.g. i =
            // 8 ends with x 3 and z's bit 30 clear, giving 3.
            var x = (uint)63;
            uint y;
            y = (uint)(i);
            uint z;
            if (y != 0)
            {
                x -= 32;
                z = y;
            }
            else
            {
                z = (uint)(i >> 32);
            }

            y = z << 16;
            if (y != 0)
            {
                x -= 16;
                z = y;
            }

            y = z << 8;
            if (y != 0)
            {
                x -= 8;
                z = y;
            }

            y = z << 4;
            if (y != 0)
            {
                x -= 4;
                z = y;
            }

            y = z << 2;
            if (y != 0)
            {
                x -= 2;
                z = y;
            }

            return (int)x - (int)(((uint)(z << 1)) >> 31);
        }

        internal static int bitCount(ulong i)
        {
            ulong x = i;
            x -= (x >> 1) & 0x5555555555555555UL;
            x = (x & 0x3333333333333333UL) + ((x >> 2) & 0x3333333333333333UL);
            x = (x + (x >> 4)) & 0x0f0f0f0f0f0f0f0fUL;
            x += x >> 8;
            x += x >> 16;
            x += x >> 32;
            // The total is at most 64, so seven bits hold it; higher bits carry leftover partial
            // sums.
            return (int)x & 0x7f;
        }
    }
}
