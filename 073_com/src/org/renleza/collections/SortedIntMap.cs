/*
 * Keeps int keys in ascending order in the keys array, with each value at the same index in oc.
 * Lookups, put and remove run java.util.Arrays.binarySearch over keys[0, od) and pass the result
 * to the base _get, _put and _remove methods. put writes a key only when the search misses. The
 * int array allocate, copy and clear steps are supplied here for the base class, and a copy
 * constructor rebuilds a map by re-inserting every pair.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

using IKVM.Attributes;
using IKVM.Runtime;

namespace org.renleza.collections {
    [Signature("<T:Ljava/lang/Object;>Lorg/renleza/collections/SimpleSortedMap<[ITT;>;")]
    [Modifiers(Modifiers.Final | Modifiers.Super, true)]
    public sealed class SortedIntMap : global::org.renleza.collections.SimpleSortedMap
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 140, 66, 105
        })]
        public SortedIntMap()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(ITT;)TT;")]
        [LineNumberTable(new byte[]
        {
            159, 136, 162, 122, 106, 101, 146
        })]
        public object put(int key, object value)
        {
            // A miss returns -(insertion point) - 1. For keys [2, 7] and key 5, that is -2, so the
            // key goes into slot 1.
            int num = java.util.Arrays.binarySearch((int[])keys, 0, od, key);
            object result = base._put(num, value);
            if (num < 0)
            {
                ((int[])keys)[-num - 1] = key;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(I)TT;")]
        [LineNumberTable(23)]
        public new int[] keySet()
        {
            // This narrows the base key set to int[] for callers.
            return (int[])base.keySet();
        }

        public object get(int key)
        {
            return base._get(java.util.Arrays.binarySearch((int[])keys, 0, od, key));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(19)]
        public bool containsKey(int key)
        {
            return java.util.Arrays.binarySearch((int[])keys, 0, od, key) >= 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(I)TT;")]
        [LineNumberTable(36)]
        public object remove(int key)
        {
            return base._remove(java.util.Arrays.binarySearch((int[])keys, 0, od, key));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(Lorg/renleza/collections/SortedIntMap<TT;>;)V")]
        [LineNumberTable(new byte[]
        {
            159, 139, 98, 111, 108, 61, 135
        })]
        public SortedIntMap(global::org.renleza.collections.SortedIntMap map)
            : base(map.size())
        {
            // Every pair is re-inserted through put, so the new map gets its own key array. The
            // value objects themselves are shared with the source map.
            int i = 0;
            while (i < map.od)
            {
                put(((int[])map.keys)[i], map.oc[i]);
                i++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(51)]
        protected internal int[] copyKeys(int[] keys, int size)
        {
            // Arrays.copyOf truncates when size is smaller and pads with 0 when it is larger.
            return java.util.Arrays.copyOf(keys, size);
        }

        [LineNumberTable(41)]
        protected internal override int[] allocKeys(int size)
        {
            return new int[size];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 131, 130, 116
        })]
        protected internal override void clearKeys()
        {
            // The whole key array is zeroed, including slots past od.
            java.util.Arrays.fill((int[])keys, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 128, 65, 69, 103, 127, 1, 63,
            9, 137
        })]
        protected internal override string keyValueToString(char defChar, char seperator)
        {
            int num = defChar;
            int num2 = seperator;
            global::java.lang.StringBuilder stringBuilder;
            stringBuilder = new global::java.lang.StringBuilder();
            int[] array = (int[])keySet();
            int num3 = array.Length;
            int num4 = 0;
            while (num4 < num3)
            {
                int key = array[num4];
                // Each value is fetched with get(key), which adds one binary search per entry. The
                // output has a separator after every entry, for example "3=a,".
                stringBuilder.append(global::java.lang.Integer.toString(key)).append((char)num).append(get(key)).append((char)num2);
                num4++;
            }
            return stringBuilder.toString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Modifiers(Modifiers.Protected | Modifiers.Synthetic | Modifiers.Bridge)]
        [LineNumberTable(7)]
        protected internal sealed override object copyKeys(object obj, int i)
        {
            // This object-typed override casts the array and hands it to the int[] overload.
            return copyKeys((int[])obj, i);
        }
    }
}
