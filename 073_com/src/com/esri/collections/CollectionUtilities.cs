/*
 * Static helpers for lists, sets and dictionaries: reference-identity add and remove, bulk add and
 * remove that report whether anything changed, singleton builders, a deferred-removal enumerator,
 * and a stable sort built on MemoryExtensions.Sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace com.esri.collections
{
    internal static class CollectionUtilities
    {

        /// <summary>
        /// A linear scan by reference identity keeps list order, but an equal yet distinct object
        /// is still added.
        /// </summary>
        internal static void AddIfUnique<T>(List<T> list, T element)
        { // like Set but maintains ordering!
            foreach (T e in list)
            {
                if (ReferenceEquals(e, element))
                {
                    return;
                }
            }
            list.Add(element);
        }

        internal static int IdentityHashCode(object x)
        {
            return RuntimeHelpers.GetHashCode(x);
        }

        /// <summary>
        /// Returns true when the count changed, so adding [a, a] to an empty HashSet reports true,
        /// while adding a again afterwards reports false.
        /// </summary>
        internal static bool AddRange<T1, T2>(ICollection<T1> collection, ICollection<T2> toAdd)
        where T2 : T1
        {
            int before = collection.Count;
            foreach (T2 t in toAdd)
            {
                T1 x = t;
                collection.Add(x);
            }
            return before != collection.Count;
        }

        internal static bool AddRange<T>(ICollection<T> collection, params T[] toAdd)
        {
            int len = toAdd.Length;
            int before = collection.Count;
            if (len > 0)
            {
                foreach (T t in toAdd)
                {
                    collection.Add(t);
                }
            }
            return before != collection.Count;
        }

        /// <summary>
        /// Null entries of toRemove are skipped; for a List, each Remove drops only the first equal
        /// element.
        /// </summary>
        internal static bool RemoveAll<T1, T2>
        (ICollection<T1> collection, ICollection<T2> toRemove)
        where T2 : T1
        {
            bool foundOne = false;
            foreach (T2 t in toRemove)
            {
                if (t != null)
                {
                    foundOne |= collection.Remove(t);
                }
            }
            return foundOne;
        }

        internal static List<T> SingletonList<T>(T e)
        {
            List<T> ret = new List<T>(1);
            // SetCount sizes the list to one slot, so the element can be written straight into its
            // backing span.
            CollectionsMarshal.SetCount(ret, 1);
            Span<T> span = CollectionsMarshal.AsSpan(ret);
            span[0] = e;
            return ret;
        }

        internal static bool RemoveIdentity<T>(this List<T> c, T e)
        {
            int before = c.Count;
            // Removes every reference-equal occurrence, not just the first.
            c.RemoveAll(x => ReferenceEquals(x, e));

            return before != c.Count;
        }

        internal static T GetFirst<T>(this ICollection<T> c)
        {
            // Returns the first element the collection's enumerator yields.
            IEnumerator<T> iter = c.GetEnumerator();
            iter.MoveNext();
            return iter.Current;
        }

        internal static HashSet<T> Singleton<T>(T e)
        {
            HashSet<T> ret = new HashSet<T>();
            ret.Add(e);
            return ret;
        }

        /// <summary>
        /// Wraps an enumerator so a callback can mark the current item; marked items are only
        /// collected, because changing a List or HashSet during enumeration makes the next MoveNext
        /// throw.
        /// </summary>
        internal sealed class Remover<T> : IEnumerator<T>, IEnumerator, IDisposable
        {
            public Remover(ICollection<T> c, IEnumerator<T> iter)
            {
                toRemove = new List<T>();
                this.c = c;
                this.iter = iter;
            }

            private readonly List<T> toRemove;
            private readonly ICollection<T> c;
            private readonly IEnumerator<T> iter;

            /// <summary>
            /// The interface Current properties throw NotImplementedException, so callers read the
            /// internal Current instead.
            /// </summary>
            T IEnumerator<T>.Current
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            object IEnumerator.Current
            {
                get { throw new NotImplementedException(); }
            }

            internal T Current => iter.Current;

            internal void Remove()
            {
                toRemove.Add(iter.Current);
            }

            internal void DoRemove()
            {
                CollectionsExtension.RemoveAll(c, toRemove);
            }

            bool IEnumerator.MoveNext()
            {
                return iter.MoveNext();
            }

            void IEnumerator.Reset()
            {
                iter.Reset();
            }

            void IDisposable.Dispose()
            {
                iter.Dispose();
            }
        }

        /// <summary>
        /// Runs the callback once per element, then removes all marked items in one step after the
        /// loop ends.
        /// </summary>
        internal static void ForEachWithRemoveEnumerator<T>(this ICollection<T> c, Action<Remover<T>> toRemove)
        {
            IEnumerator<T> iter = c.GetEnumerator();
            Remover<T> remover = new Remover<T>(c, iter);
            while (iter.MoveNext())
            {
                toRemove(remover);
            }
            remover.DoRemove();
        }

        internal static void Swap<T>(List<T> list, int i, int j)
        {
            T first = list[i];
            T second = list[j];
            list[j] = first;
            list[i] = second;
        }

        /// <summary>
        /// Without a comparer, elements must implement IComparable&lt;T&gt;, or the cast throws
        /// InvalidCastException during the sort.
        /// </summary>
        internal static void StableSort<T>(this List<T> l, IComparer<T> comp = null)
        {
            if (comp == null)
            {
                StableSort(l, (e0, e1) => ((IComparable<T>)e0).CompareTo(e1));
            }
            else
            {
                StableSort(l, comp.Compare);
            }
        }

        /// <summary>
        /// Orders by the comparison and then by the original position, since the
        /// C# List sort and Array sort are not stable.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private sealed class StableCompare<T> : IComparer<KeyValuePair<int, T>>
        {
            private readonly Comparison<T> _comparison;

            public StableCompare(Comparison<T> comparison)
            {
                _comparison = comparison;
            }

            public int Compare(KeyValuePair<int, T> x, KeyValuePair<int, T> y)
            {
                int ret = _comparison(x.Value, y.Value);
                return ret != 0 ? ret : x.Key.CompareTo(y.Key);
            }
        }

        /// <summary>
        /// Two elements swap only when strictly out of order, so equal ones stay in place. Larger
        /// lists pair each element with an increasing position, and MemoryExtensions.Sort orders
        /// the pairs while moving the list's backing span in step. Ties fall back to position, so
        /// equal elements keep their relative order. Lists of zero or one element are left
        /// unchanged.
        /// </summary>
        internal static void StableSort<T>(this List<T> l, Comparison<T> comparison)
        {
            if (l.Count == 2)
            {
                if (comparison(l[0], l[1]) > 0)
                {
                    Swap(l, 0, 1);
                }
            }
            else if (l.Count > 2)
            {
                Span<T> span = CollectionsMarshal.AsSpan(l);
                KeyValuePair<int, T>[] idx = new KeyValuePair<int, T>[l.Count];
                int i = 0;
                foreach (T e in l)
                {
                    // i is advanced before the pair is built, so positions run from 1 to Count;
                    // only their ascending order matters.
                    idx[i++] = new KeyValuePair<int, T>(i, e);
                }
                MemoryExtensions.Sort(idx.AsSpan(), span, new StableCompare<T>(comparison));
            }
        }

        /// <summary>
        /// Copies every entry of src into dest, overwriting the value for any key dest already
        /// holds.
        /// </summary>
        internal static void AddAll<K, V>(Dictionary<K, V> dest, Dictionary<K, V> src)
        {
            foreach (KeyValuePair<K, V> me in src)
            {
                dest[me.Key] = me.Value;
            }
        }
    }
}
