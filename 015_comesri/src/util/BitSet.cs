using System.Collections.Generic;

namespace com.esri.util
{
    /// <summary>
    /// A growable set of bits by index; reading past the end gives false, writing past it grows
    /// the set.
    /// </summary>
    internal sealed class BitSet
    {
        private ulong[] words;
        private int size;

        internal BitSet() : this(64)
        {
        }

        internal BitSet(int nbits)
        {
            words = new ulong[(nbits + 63) >> 6];
            size = nbits;
        }

        /// <summary>
        /// A set holding the given indices.
        /// </summary>
        internal BitSet(IEnumerable<int> indices) : this()
        {
            foreach (int i in indices)
                this[i] = true;
        }

        internal bool this[int index]
        {
            get
            {
                int w = index >> 6;
                return w < words.Length && (words[w] & (1UL << (index & 63))) != 0;
            }
            set
            {
                int w = index >> 6;
                if (w >= words.Length)
                {
                    if (!value)
                        return;
                    System.Array.Resize(ref words, System.Math.Max(words.Length * 2, w + 1));
                }
                if (value)
                    words[w] |= 1UL << (index & 63);
                else
                    words[w] &= ~(1UL << (index & 63));
                if (index >= size)
                    size = index + 1;
            }
        }

        /// <summary>
        /// The number of bits the set was made for, or more once a higher bit was set.
        /// </summary>
        internal int Count => size;

        /// <summary>
        /// The number of bits that are set.
        /// </summary>
        internal int Cardinality
        {
            get
            {
                int n = 0;
                foreach (ulong w in words)
                    n += System.Numerics.BitOperations.PopCount(w);
                return n;
            }
        }

        /// <summary>
        /// Sets every bit that is set in other.
        /// </summary>
        internal void Or(BitSet other)
        {
            if (other.words.Length > words.Length)
                System.Array.Resize(ref words, other.words.Length);
            for (int w = 0; w < other.words.Length; w++)
                words[w] |= other.words[w];
            if (other.size > size)
                size = other.size;
        }

        /// <summary>
        /// Clears every bit that is set in other.
        /// </summary>
        internal void AndNot(BitSet other)
        {
            for (int w = 0; w < System.Math.Min(words.Length, other.words.Length); w++)
                words[w] &= ~other.words[w];
        }

        /// <summary>
        /// The first set bit at or after from, or -1 when there is none.
        /// </summary>
        internal int NextSetBit(int from)
        {
            for (int w = from >> 6; w < words.Length; w++)
            {
                ulong bits = words[w];
                if (w == from >> 6)
                    bits &= ~0UL << (from & 63);
                if (bits != 0)
                    return (w << 6) + System.Numerics.BitOperations.TrailingZeroCount(bits);
            }
            return -1;
        }
    }
}
