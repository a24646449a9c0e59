/*
 * Keeps float keys and values in two parallel arrays whose first mSize slots are sorted by key,
 * with repeated keys allowed. Lookups run Array.BinarySearch over that live prefix, and inserts
 * shift the tail right and double capacity when full. Reads return copies of keys or values, never
 * the arrays themselves.
 */
using com.esri.util;
using System;
using System.Text;

namespace com.esri.collections
{
    /// <summary>
    /// A class similar to a sorted float-keyed map with duplicate keys allowed
    /// </summary>
    /// <typeparam name="V"></typeparam>
    internal sealed class SortedFloatMultiMap<V> where V : class
    {
        private V[] mValues;
        private float[] mKeys;
        private int mSize;


        internal SortedFloatMultiMap() : this(4)
        {
        }

        internal SortedFloatMultiMap(int size)
        {
            mValues = new V[size];
            mKeys = new float[size];
        }

        internal float[] Keys => ArrayUtilities.CopyOf(mKeys, mSize);

        internal bool IsEmpty => mSize == 0;

        public override string ToString()
        {
            StringBuilder @out = new StringBuilder("{");
            @out.Append(KeyValueToString('=', ','));
            if (!IsEmpty)
            {
                // Drops the separator KeyValueToString leaves after the last entry, so two entries
                // print as {1=a,2=b}.
                @out.Length--;
            }
            @out.Append('}');
            return @out.ToString();
        }

        /// <summary>
        /// A negative idx is the complement of the insertion point from Array.BinarySearch and is
        /// turned back into that index. Only the value is written here; the indexer setter writes
        /// the key afterwards.
        /// </summary>
        private V Put(int idx, V value)
        {
            if (idx < 0)
            {
                idx = -idx - 1;
            }

            if (mSize >= mValues.Length)
            {
                mKeys = ArrayUtilities.CopyOf(mKeys, mValues.Length * 2);
                mValues = ArrayUtilities.CopyOf(mValues, mValues.Length * 2);
            }

            int orig = mSize;
            int len = orig - idx;
            if (len > 0)
            {
                Array.Copy(mKeys, idx, mKeys, idx + 1, len);
                Array.Copy(mValues, idx, mValues, idx + 1, len);
            }
            mValues[idx] = value;
            mSize += 1;
            return null;
        }

        private V Get(int idx)
        {
            // With repeated keys, this is whichever equal-key slot the binary search landed on,
            // not necessarily the first.
            return idx < 0 ? null : mValues[idx];
        }

        internal V this[float key]
        {
            get
            {
                return Get(Array.BinarySearch(mKeys, 0, mSize, key));
            }
            set
            {
                // Setting never replaces: on a hit the new entry goes in at the found slot. For
                // example, keys [1, 3] plus key 2 yield [1, 2, 3], and adding key 3 again yields
                // [1, 2, 3, 3].
                int idx = Array.BinarySearch(mKeys, 0, mSize, key);
                Put(idx, value);
                if (idx < 0)
                {
                    idx = -idx - 1;
                }
                mKeys[idx] = key;
            }
        }


        internal V[] GetAll(float key) => GetAll(key, Array.Empty<V>());

        internal V[] GetAll(float key, V[] emptyPrototype)
        {
            int idx = Array.BinarySearch(mKeys, 0, mSize, key);
            // A miss returns the caller's prototype array itself.
            if (idx < 0)
            {
                return emptyPrototype;
            }
            int end = idx + 1;
            // Scans both ways from the hit, since the search may land anywhere in a run of equal
            // keys.
            for (; idx > 0 && mKeys[idx - 1] == key; idx--)
            {
            }
            for (; end < mSize && mKeys[end] == key; end++)
            {
            }
            // The run from idx up to end is copied out in stored order.
            V[] ret = ArrayUtilities.CopyOf(emptyPrototype, end - idx);
            Array.Copy(mValues, idx, ret, 0, ret.Length);
            return ret;
        }


        internal string KeyValueToString(char defChar, char seperator)
        {
            StringBuilder sb = new StringBuilder();
            // Each entry is printed with its own stored value, so duplicate keys show every value.
            for (int i = 0; i < mSize; i++)
            {
                sb.Append(Convert.ToString(mKeys[i], TextUtilities.EN_US)).Append(defChar).Append(mValues[i]).Append(seperator);
            }
            return sb.ToString();
        }

        internal float GetEqualOrNextKey(float key)
        {
            int idx = Array.BinarySearch(mKeys, 0, mSize, key);
            if (idx < 0)
            {
                idx = -idx - 1;
            }
            // Returns the smallest stored key not below key: keys [1, 3] give 3 for 2 and 3 for 3,
            // and NaN when key is above every stored key.
            return idx < mSize ? mKeys[idx] : float.NaN;
        }
    }
}
