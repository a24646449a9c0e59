/*
 * A Dictionary keyed by reference identity through IdentityEqualityComparer.
 */
using System.Collections.Generic;

namespace com.esri.collections
{
    internal sealed class IdentityHashMap<K, V> : Dictionary<K, V>
    {
        internal IdentityHashMap() : base(new IdentityEqualityComparer<K>())
        {
        }

        internal V Get(K k, out bool found)
        {
            // A null key returns default with found false instead of reaching Dictionary, which
            // throws on null keys.
            if (k == null)
            {
                found = false;
                return default;
            }
            found = TryGetValue(k, out V ret);
            return ret;
        }

        internal bool IsEmpty => Count == 0;
    }
}
