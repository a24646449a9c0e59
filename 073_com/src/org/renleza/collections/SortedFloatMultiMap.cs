/*
 * Keeps float keys in ascending order in the keys array, with each value at the same index in oc,
 * and lets one key hold several values. Each keyed method runs java.util.Arrays.binarySearch over
 * keys[0, od) and works from the result: a match index, or -(insertion point) - 1 on a miss. The
 * raw result goes to the base _get, _put and _remove methods, and the float array work (allocate,
 * copy, clear) is supplied here for the base class. Range queries step to neighbouring indexes to
 * cover runs of equal keys, and they return NaN or null when no key qualifies.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

using IKVM.Attributes;
using IKVM.Runtime;

namespace org.renleza.collections {
    [Signature("<T:Ljava/lang/Object;>Lorg/renleza/collections/SimpleSortedMultiMap<[FTT;>;")]
    [Modifiers(Modifiers.Final | Modifiers.Super, true)]
    public sealed partial class SortedFloatMultiMap : global::org.renleza.collections.SimpleSortedMultiMap {
        [LineNumberTable(new byte[]
        {
            159, 125, 66, 103, 108, 63, 3, 135
        })]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("()Ljava/util/Set<Lorg/renleza/collections/SortedFloatMultiMap$Entry<TT;>;>;")]
        public global::java.util.Set entrySet() {
            // A new LinkedHashSet is built on every call, so entries come out in key order.
            // Changing the map afterwards does not change a set already returned.
            global::java.util.LinkedHashSet linkedHashSet;
            linkedHashSet = new java.util.LinkedHashSet();
            int num = 0;
            while (true) {
                if (num >= od) {
                    break;
                }
                // Entry equality uses the key and the value reference, so two pairs with the same
                // key and the same value object collapse into one set element.
                linkedHashSet.add(new global::org.renleza.collections.SortedFloatMultiMap.Entry(((float[])keys)[num], oc[num]));
                num++;
            }
            return linkedHashSet;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(16)]
        [Signature("(F)TT;")]
        public object get(float key)
        {
            // The raw search result is passed on, so a miss reaches the base _get as a negative
            // number.
            return base._get(java.util.Arrays.binarySearch((float[])keys, 0, od, key));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(63)]
        protected internal float[] copyKeys(float[] keys, int size)
        {
            // Arrays.copyOf truncates when size is smaller and pads with 0f when it is larger.
            return java.util.Arrays.copyOf(keys, size);
        }

        [LineNumberTable(53)]
        protected internal override float[] allocKeys(int size)
        {
            // The new array starts zero-filled.
            return new float[size];
        }

        [LineNumberTable(10)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SortedFloatMultiMap()
        {
        }

        [LineNumberTable(12)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool containsKey(int key)
        {
            return java.util.Arrays.binarySearch((float[])keys, 0, od, key) >= 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(F[TT;)[TT;")]
        [LineNumberTable(new byte[]
        {
            159, 137, 66, 123, 101, 131, 101, 123,
            103, 107, 113
        })]
        public object[] getAll(float key, object[] emptyPrototype)
        {
            // With repeated keys, binarySearch may return any index in the run, so both edges are
            // found by hand. For example, keys [1, 2, 2, 2, 5] with key 2 may give index 2: the
            // left walk stops at 1 and the right walk at 4, which yields 3 values.
            int num = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            if (num < 0)
            {
                // On a miss the caller's own prototype array is returned, not a copy.
                return emptyPrototype;
            }
            while (num > 0 && ((float[])keys)[num - 1] == key)
            {
                num--;
            }
            int num2 = num + 1;
            while (num2 < od && ((float[])keys)[num2] == key)
            {
                num2++;
            }
            // copyOf keeps the prototype's runtime array type and sizes the result to the run
            // length before the values are copied in.
            object[] array = java.util.Arrays.copyOf(emptyPrototype, num2 - num);
            ByteCodeHelper.arraycopy(oc, num, array, 0, array.Length);
            return array;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(FTT;)TT;")]
        [LineNumberTable(new byte[]
        {
            159, 134, 98, 123, 106, 101, 134, 112
        })]
        public object put(float key, object value)
        {
            // On a miss, -num - 1 recovers the insertion point. For keys [1, 3] and key 2, the
            // search returns -2, which maps to index 1.
            int num = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            // The key is written only after base._put has run with the same search result, at the
            // index that result points to.
            object result = base._put(num, value);
            if (num < 0)
            {
                num = -num - 1;
            }
            ((float[])keys)[num] = key;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(F)TT;")]
        [LineNumberTable(43)]
        public object remove(float key)
        {
            return base._remove(java.util.Arrays.binarySearch((float[])keys, 0, od, key));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 131, 162, 127, 0, 41, 157
        })]
        public void removeAll(float key)
        {
            // The search is repeated after each removal because positions shift. The loop ends on
            // the first search that misses, so a missing key costs one search.
            int num = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            while (num >= 0)
            {
                base._remove(num);
                num = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 128, 130, 120
        })]
        protected internal override void clearKeys()
        {
            // The whole key array is zeroed, including slots past od.
            java.util.Arrays.fill((float[])keys, 0f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("()Ljava/util/Iterator<Lorg/renleza/collections/SortedFloatMultiMap$Entry<TT;>;>;")]
        [LineNumberTable(75)]
        public global::java.util.Iterator entrySetIterator()
        {
            // The full entry set is rebuilt just to iterate it.
            return entrySet().iterator();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 122, 65, 69, 103, 127, 1, 63,
            9, 137
        })]
        protected internal override string keyValueToString(char defChar, char seperator)
        {
            // Each entry is written as key, defChar, value, separator, with a separator after the
            // last entry too. For example, key 1.0 with value "a", '=' and ',' gives "1.0=a,".
            int num = defChar;
            int num2 = seperator;
            global::java.lang.StringBuilder stringBuilder;
            stringBuilder = new java.lang.StringBuilder();
            float[] array = (float[])keySet();
            int num3 = array.Length;
            int num4 = 0;
            while (num4 < num3)
            {
                float key = array[num4];
                // Each entry is printed with its own stored value, so duplicate keys show every
                // value.
                stringBuilder.append(global::java.lang.Float.toString(key)).append((char)num).append(oc[num4]).append((char)num2);
                num4++;
            }
            return stringBuilder.toString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(F)TT;")]
        [LineNumberTable(new byte[]
        {
            159, 114, 162, 123, 101, 102, 150
        })]
        public object getGreaterOrEqual(float key)
        {
            // Among repeated keys, an exact match returns the value at whatever index the search
            // hit, which need not be the first.
            int num = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            if (num < 0)
            {
                // For keys [1, 3] and key 2, the result -2 gives index 1, so oc[1] is returned.
                // Key 4 gives -3, which is index 2 and not below od, so the result is null.
                num = -num - 1;
                if (num >= od)
                {
                    return null;
                }
                return oc[num];
            }
            else
            {
                return oc[num];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159, 111, 66, 123, 101, 134
        })]
        public float getEqualOrNextKey(float key)
        {
            // NaN is the "no key" result, because every float, even NaN, could be a real key.
            int num = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            if (num < 0)
            {
                num = -num - 1;
            }
            if (num >= od)
            {
                return global::java.lang.Float.NaN;
            }
            return ((float[])keys)[num];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [Signature("(F[TT;)[TT;")]
        [LineNumberTable(new byte[]
        {
            159, 109, 66, 123, 101, 134, 112, 113
        })]
        public object[] getGreaterOrEqual(float key, object[] emptyPrototype)
        {
            // The result holds every value from the first key greater than or equal to the
            // argument through to the end. For keys [1, 2, 2, 5] and key 2, a hit at index 2 steps
            // back to 1 and copies 3 values. Key 3 gives insertion point 3 and copies 1 value.
            int i = java.util.Arrays.binarySearch((float[])keys, 0, od, key);
            if (i < 0)
                i = -i - 1;
            while (i > 0 && i < od && ((float[])keys)[i - 1] == key)
                i--;
            object[] objArr = java.util.Arrays.copyOf(emptyPrototype, od - i);
            ByteCodeHelper.arraycopy(oc, i, objArr, 0, objArr.Length);
            return objArr;
        }

        [LineNumberTable(142)]
        public float firstKey()
        {
            // NaN is also the result on an empty range.
            if (od <= 0)
            {
                return global::java.lang.Float.NaN;
            }
            return ((float[])keys)[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(10)]
        [Modifiers(Modifiers.Protected | Modifiers.Synthetic | Modifiers.Bridge)]
        protected internal sealed override object copyKeys(object obj, int i)
        {
            // This object-typed override casts the array and hands it to the float[] overload.
            return copyKeys((float[])obj, i);
        }

        [InnerClass(null, Modifiers.Public | Modifiers.Static)]
        [Signature("<T:Ljava/lang/Object;>Ljava/lang/Object;")]
        [Modifiers(Modifiers.Super, true)]
        internal partial class Entry : global::java.lang.Object
        {
            /// <summary>
            /// Holds one key and value pair copied out of the map. The value is the same object
            /// reference stored in oc.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            [Signature("(FTT;)V")]
            [LineNumberTable(new byte[]
            {
                159, 120, 162, 105, 105, 104
            })]
            internal Entry(float key, object value)
            {
                this.key = key;
                this.value = value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(98)]
            public override int hashCode()
            {
                // The hash uses only the key, so equal entries hash alike whatever their values.
                return global::java.lang.Float.floatToIntBits(key);
            }

            [LineNumberTable(104)]
            public override bool equals(object obj)
            {
                // Values are compared with ==, which for object here is reference identity, not
                // equals().
                return obj is SortedFloatMultiMap.Entry && key == ((SortedFloatMultiMap.Entry)obj).key && value == ((SortedFloatMultiMap.Entry)obj).value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(109)]
            public override string toString()
            {
                // The output looks like "1.0=a".
                return new java.lang.StringBuilder().append(key).append("=").append(value).toString();
            }
        }
    }
}
