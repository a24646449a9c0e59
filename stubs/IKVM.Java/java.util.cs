// Stand-in for the Java class library's java.util package (erased, object-typed collections as the
// converter sees them), handing the work on to .NET's collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace java.util
{
    public interface Iterator
    {
        bool hasNext();
        object next();
        void remove();
    }

    public interface ListIterator : Iterator
    {
        bool hasPrevious();
        object previous();
        void set(object o);
    }

    /// <summary>
    /// Java's Comparator. Its default methods are reached as the converter calls them: through
    /// __DefaultMethods and under the converter's mangled names, which hand on to the same code.
    /// </summary>
    public interface Comparator
    {
        int compare(object a, object b);
        bool equals(object obj);

        public static class __DefaultMethods
        {
            public static Comparator reversed(Comparator c) => new Composed((a, b) => c.compare(b, a));
            public static Comparator thenComparing(Comparator c, Comparator other) => new Composed((a, b) => { int r = c.compare(a, b); return r != 0 ? r : other.compare(a, b); });
            public static Comparator thenComparing(Comparator c, global::java.util.function.Function key, Comparator keyComparator) => thenComparing(c, new Composed((a, b) => keyComparator.compare(key.apply(a), key.apply(b))));
            public static Comparator thenComparing(Comparator c, global::java.util.function.Function key) => thenComparing(c, new Composed((a, b) => Collections.NaturalCompare(key.apply(a), key.apply(b))));
            public static Comparator thenComparingInt(Comparator c, global::java.util.function.ToIntFunction key) => thenComparing(c, new Composed((a, b) => key.applyAsInt(a).CompareTo(key.applyAsInt(b))));
            public static Comparator thenComparingLong(Comparator c, global::java.util.function.ToLongFunction key) => thenComparing(c, new Composed((a, b) => key.applyAsLong(a).CompareTo(key.applyAsLong(b))));
            public static Comparator thenComparingDouble(Comparator c, global::java.util.function.ToDoubleFunction key) => thenComparing(c, new Composed((a, b) => key.applyAsDouble(a).CompareTo(key.applyAsDouble(b))));
        }

        public static Comparator __n0fc25931f46fc65a052dbe47(Comparator c) => __DefaultMethods.reversed(c);
        public static Comparator __n992a14a2cb15bee3f22bad92(Comparator c, Comparator other) => __DefaultMethods.thenComparing(c, other);
        public static Comparator __n992a14a2cb15bee3f22bad92(Comparator c, global::java.util.function.Function key, Comparator keyComparator) => __DefaultMethods.thenComparing(c, key, keyComparator);
        public static Comparator __n992a14a2cb15bee3f22bad92(Comparator c, global::java.util.function.Function key) => __DefaultMethods.thenComparing(c, key);
        public static Comparator __nb04b953c84fde04b7646fdaf(Comparator c, global::java.util.function.ToIntFunction key) => __DefaultMethods.thenComparingInt(c, key);
        public static Comparator __na9863834c1fecd6e3862a9ac(Comparator c, global::java.util.function.ToLongFunction key) => __DefaultMethods.thenComparingLong(c, key);
        public static Comparator __nf585929e0bbd59de4c59f838(Comparator c, global::java.util.function.ToDoubleFunction key) => __DefaultMethods.thenComparingDouble(c, key);

        internal sealed class Composed : global::java.lang.Object, Comparator
        {
            private readonly Func<object, object, int> f;
            public Composed(Func<object, object, int> f) { this.f = f; }
            public int compare(object a, object b) => f(a, b);
        }
    }

    public interface Collection : global::java.lang.Iterable, IEnumerable
    {
        int size();
        bool isEmpty();
        bool contains(object o);
        bool add(object o);
        bool remove(object o);
        bool addAll(Collection c);
        bool removeAll(Collection c);
        bool retainAll(Collection c);
        bool containsAll(Collection c);
        void clear();
        object[] toArray();
        object[] toArray(object[] a);
    }

    public interface List : Collection
    {
        object get(int index);
        object set(int index, object o);
        void add(int index, object o);
        object remove(int index);
        int indexOf(object o);
        int lastIndexOf(object o);
        List subList(int from, int to);
        void sort(Comparator c);
    }

    public interface RandomAccess { }
    public interface Set : Collection { }
    public interface SortedSet : Set { object first(); object last(); }
    public interface Queue : Collection { bool offer(object o); object poll(); object peek(); }
    public interface Deque : Queue { void push(object o); object pop(); void addFirst(object o); void addLast(object o); object removeFirst(); object removeLast(); object getFirst(); object getLast(); object peekFirst(); object peekLast(); }

    public interface Map
    {
        int size();
        bool isEmpty();
        object get(object key);
        object put(object key, object value);
        object remove(object key);
        bool containsKey(object key);
        bool containsValue(object value);
        Set keySet();
        Collection values();
        Set entrySet();
        void clear();
        void putAll(Map m);
        object getOrDefault(object key, object defaultValue);

        public interface Entry
        {
            object getKey();
            object getValue();
            object setValue(object value);
        }
    }

    /// <summary>Adapts a .NET enumerator to Java's Iterator; remove() calls back to the owner.</summary>
    internal sealed class EnumeratorIterator : global::java.lang.Object, Iterator
    {
        private readonly IEnumerator<object> e;
        private readonly Action<object> remover;
        private bool has;
        private object last;
        public EnumeratorIterator(IEnumerable<object> source, Action<object> remover)
        {
            e = source.GetEnumerator();
            this.remover = remover;
            has = e.MoveNext();
        }
        public bool hasNext() => has;
        public object next()
        {
            if (!has) throw new NoSuchElementException();
            last = e.Current;
            has = e.MoveNext();
            return last;
        }
        public void remove()
        {
            if (remover == null) throw new global::java.lang.UnsupportedOperationException();
            remover(last);
        }
    }

    internal static class JavaEquality
    {
        public sealed class Identity : IEqualityComparer<object>
        {
            public static readonly Identity Instance = new Identity();
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }
        public static bool Eq(object a, object b) => a == null ? b == null : a.Equals(b);
        public static int Hash(object o) => o == null ? 0 : o.GetHashCode();
        public static string Str(object o) => o == null ? "null" : ReferenceEquals(o, null) ? "" : global::java.lang.String.valueOf(o);
    }

    /// <summary>Wraps a .NET null-safe key so that dictionaries can hold Java's null key.</summary>
    internal readonly struct Key : IEquatable<Key>
    {
        public readonly object Value;
        private readonly IEqualityComparer<object> cmp;
        public Key(object value, IEqualityComparer<object> cmp) { Value = value; this.cmp = cmp; }
        public bool Equals(Key other) => Value == null ? other.Value == null : other.Value != null && (cmp != null ? cmp.Equals(Value, other.Value) : Value.Equals(other.Value));
        public override bool Equals(object obj) => obj is Key k && Equals(k);
        public override int GetHashCode() => Value == null ? 0 : cmp != null ? cmp.GetHashCode(Value) : Value.GetHashCode();
    }

    public abstract class AbstractCollection : global::java.lang.Object, Collection
    {
        public abstract Iterator iterator();
        public abstract int size();
        public virtual bool isEmpty() => size() == 0;
        public virtual bool contains(object o)
        {
            for (Iterator it = iterator(); it.hasNext();) if (JavaEquality.Eq(o, it.next())) return true;
            return false;
        }
        public virtual bool add(object o) => throw new global::java.lang.UnsupportedOperationException();
        public virtual bool remove(object o)
        {
            for (Iterator it = iterator(); it.hasNext();)
            {
                if (JavaEquality.Eq(o, it.next())) { it.remove(); return true; }
            }
            return false;
        }
        public virtual bool addAll(Collection c)
        {
            bool changed = false;
            foreach (object o in Snapshot(c)) changed |= add(o);
            return changed;
        }
        public virtual bool removeAll(Collection c)
        {
            bool changed = false;
            foreach (object o in Snapshot(this)) if (c.contains(o)) changed |= remove(o);
            return changed;
        }
        public virtual bool retainAll(Collection c)
        {
            bool changed = false;
            foreach (object o in Snapshot(this)) if (!c.contains(o)) changed |= remove(o);
            return changed;
        }
        public virtual bool containsAll(Collection c)
        {
            foreach (object o in c) if (!contains(o)) return false;
            return true;
        }
        public virtual void clear()
        {
            for (Iterator it = iterator(); it.hasNext();) { it.next(); it.remove(); }
        }
        public virtual object[] toArray() => Snapshot(this).ToArray();
        public virtual object[] toArray(object[] a)
        {
            List<object> items = Snapshot(this);
            if (a.Length < items.Count) a = (object[])global::System.Array.CreateInstance(a.GetType().GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++) a[i] = items[i];
            if (a.Length > items.Count) a[items.Count] = null;
            return a;
        }
        public IEnumerator GetEnumerator()
        {
            for (Iterator it = iterator(); it.hasNext();) yield return it.next();
        }
        internal static List<object> Snapshot(Collection c)
        {
            var l = new List<object>();
            foreach (object o in c) l.Add(o);
            return l;
        }
        public override string toString()
        {
            var sb = new global::System.Text.StringBuilder("[");
            bool first = true;
            foreach (object o in this)
            {
                if (!first) sb.Append(", ");
                sb.Append(ReferenceEquals(o, this) ? "(this Collection)" : JavaEquality.Str(o));
                first = false;
            }
            return sb.Append(']').ToString();
        }
    }

    public abstract class AbstractList : AbstractCollection, List
    {
        public abstract object get(int index);
        public virtual object set(int index, object o) => throw new global::java.lang.UnsupportedOperationException();
        public virtual void add(int index, object o) => throw new global::java.lang.UnsupportedOperationException();
        public virtual object remove(int index) => throw new global::java.lang.UnsupportedOperationException();
        public override bool add(object o) { add(size(), o); return true; }
        public virtual int indexOf(object o)
        {
            for (int i = 0, n = size(); i < n; i++) if (JavaEquality.Eq(o, get(i))) return i;
            return -1;
        }
        public virtual int lastIndexOf(object o)
        {
            for (int i = size() - 1; i >= 0; i--) if (JavaEquality.Eq(o, get(i))) return i;
            return -1;
        }
        public override Iterator iterator() => new ListItr(this);
        /// <summary>
        /// Returns a new ArrayList holding a copy of the range, whereas Java's subList is a view
        /// backed by this list, so writes and removals through it never reach the original here.
        /// </summary>
        public virtual List subList(int from, int to)
        {
            var l = new ArrayList(to - from);
            for (int i = from; i < to; i++) l.add(get(i));
            return l;
        }
        public virtual void sort(Comparator c)
        {
            object[] a = toArray();
            Arrays.sort(a, c);
            for (int i = 0; i < a.Length; i++) set(i, a[i]);
        }
        public override bool equals(object obj)
        {
            if (ReferenceEquals(obj, this)) return true;
            if (obj is not List other || other.size() != size()) return false;
            for (int i = 0; i < size(); i++) if (!JavaEquality.Eq(get(i), other.get(i))) return false;
            return true;
        }
        public override int hashCode()
        {
            int h = 1;
            foreach (object o in this) h = 31 * h + JavaEquality.Hash(o);
            return h;
        }

        /// <summary>
        /// Never throws ConcurrentModificationException when the list is changed structurally
        /// outside the iterator, unlike the fail-fast iterators of Java's ArrayList and
        /// AbstractList.
        /// </summary>
        private sealed class ListItr : global::java.lang.Object, ListIterator
        {
            private readonly AbstractList list;
            private int cursor;
            private int lastRet = -1;
            public ListItr(AbstractList list) { this.list = list; }
            public bool hasNext() => cursor < list.size();
            public object next()
            {
                if (cursor >= list.size()) throw new NoSuchElementException();
                lastRet = cursor;
                return list.get(cursor++);
            }
            public bool hasPrevious() => cursor > 0;
            public object previous() { lastRet = --cursor; return list.get(cursor); }
            public void remove()
            {
                if (lastRet < 0) throw new global::java.lang.IllegalStateException();
                list.remove(lastRet);
                if (lastRet < cursor) cursor--;
                lastRet = -1;
            }
            public void set(object o) => list.set(lastRet, o);
        }
    }

    public class ArrayList : AbstractList, RandomAccess, global::java.lang.Cloneable
    {
        internal readonly List<object> items;
        public ArrayList() { items = new List<object>(); }
        /// <summary>
        /// A negative capacity is clamped to zero here, while Java's ArrayList(int) throws
        /// IllegalArgumentException.
        /// </summary>
        public ArrayList(int capacity) { items = new List<object>(global::System.Math.Max(0, capacity)); }
        public ArrayList(Collection c) { items = Snapshot(c); }
        public override int size() => items.Count;
        /// <summary>
        /// An out-of-range index surfaces as .NET's ArgumentOutOfRangeException from
        /// List&lt;object&gt;, not Java's IndexOutOfBoundsException; the same holds for set,
        /// add(index) and remove(index).
        /// </summary>
        public override object get(int index) => items[index];
        public override object set(int index, object o) { object old = items[index]; items[index] = o; return old; }
        public override bool add(object o) { items.Add(o); return true; }
        public override void add(int index, object o) => items.Insert(index, o);
        public override object remove(int index) { object old = items[index]; items.RemoveAt(index); return old; }
        public override bool remove(object o)
        {
            int i = indexOf(o);
            if (i < 0) return false;
            items.RemoveAt(i);
            return true;
        }
        public override bool addAll(Collection c) { List<object> s = Snapshot(c); items.AddRange(s); return s.Count != 0; }
        public bool addAll(int index, Collection c) { List<object> s = Snapshot(c); items.InsertRange(index, s); return s.Count != 0; }
        public override bool removeAll(Collection c) => items.RemoveAll(c.contains) != 0;
        public override bool retainAll(Collection c) => items.RemoveAll(o => !c.contains(o)) != 0;
        public override void clear() => items.Clear();
        public override object[] toArray() => items.ToArray();
        public void ensureCapacity(int capacity) { if (items.Capacity < capacity) items.Capacity = capacity; }
        public void trimToSize() => items.TrimExcess();
        public void removeRange(int from, int to) => items.RemoveRange(from, to - from);
        public override void sort(Comparator c) => Collections.sortList(items, c);
        /// <summary>
        /// Always yields a plain ArrayList, so a Stack clones to an ArrayList, whereas Java's clone
        /// keeps the runtime class.
        /// </summary>
        public override object clone() => new ArrayList(this);
    }

    /// <summary>
    /// Built on ArrayList, so a LinkedList also passes RandomAccess checks and inserts at the front
    /// cost O(n), unlike Java's doubly linked LinkedList, which does not implement RandomAccess.
    /// </summary>
    public class LinkedList : ArrayList, Deque
    {
        public LinkedList() { }
        public LinkedList(Collection c) : base(c) { }
        public void addFirst(object o) => items.Insert(0, o);
        public void addLast(object o) => items.Add(o);
        public object getFirst() { if (items.Count == 0) throw new NoSuchElementException(); return items[0]; }
        public object getLast() { if (items.Count == 0) throw new NoSuchElementException(); return items[items.Count - 1]; }
        public object removeFirst() { object o = getFirst(); items.RemoveAt(0); return o; }
        public object removeLast() { object o = getLast(); items.RemoveAt(items.Count - 1); return o; }
        public object peekFirst() => items.Count == 0 ? null : items[0];
        public object peekLast() => items.Count == 0 ? null : items[items.Count - 1];
        public bool offer(object o) { items.Add(o); return true; }
        public object poll() => items.Count == 0 ? null : removeFirst();
        public object peek() => peekFirst();
        public void push(object o) => addFirst(o);
        public object pop() => removeFirst();
        public object element() => getFirst();
        public object remove() => removeFirst();
        public override object clone() => new LinkedList(this);
    }

    public class Stack : ArrayList
    {
        public object push(object o) { items.Add(o); return o; }
        public object pop() { object o = peek(); items.RemoveAt(items.Count - 1); return o; }
        public object peek() { if (items.Count == 0) throw new EmptyStackException(); return items[items.Count - 1]; }
        public bool empty() => items.Count == 0;
    }

    public abstract class AbstractSet : AbstractCollection, Set
    {
        public override bool equals(object obj)
        {
            if (ReferenceEquals(obj, this)) return true;
            return obj is Set s && s.size() == size() && containsAll(s);
        }
        public override int hashCode()
        {
            int h = 0;
            foreach (object o in this) h += JavaEquality.Hash(o);
            return h;
        }
    }

    /// <summary>Hash set in insertion order (so LinkedHashSet and HashSet share it).</summary>
    public class HashSet : AbstractSet, global::java.lang.Cloneable
    {
        private readonly global::System.Collections.Generic.HashSet<Key> set;
        private readonly List<object> order = new List<object>();
        private readonly IEqualityComparer<object> cmp;
        public HashSet() { set = new global::System.Collections.Generic.HashSet<Key>(); }
        public HashSet(int capacity) : this() { }
        public HashSet(int capacity, float loadFactor) : this() { }
        public HashSet(Collection c) : this() { addAll(c); }
        internal HashSet(IEqualityComparer<object> cmp) : this() { this.cmp = cmp; }
        private Key K(object o) => new Key(o, cmp);
        public override int size() => set.Count;
        public override bool contains(object o) => set.Contains(K(o));
        public override bool add(object o)
        {
            if (!set.Add(K(o))) return false;
            order.Add(o);
            return true;
        }
        public override bool remove(object o)
        {
            if (!set.Remove(K(o))) return false;
            Key k = K(o);
            order.RemoveAt(order.FindIndex(x => K(x).Equals(k)));
            return true;
        }
        public override void clear() { set.Clear(); order.Clear(); }
        public override Iterator iterator() => new EnumeratorIterator(order.ToArray(), o => remove(o));
        /// <summary>
        /// Always creates a HashSet, so cloning a LinkedHashSet gives a HashSet, whereas Java's
        /// clone keeps the runtime class.
        /// </summary>
        public override object clone() { var h = new HashSet(cmp); h.addAll(this); return h; }
    }

    public class LinkedHashSet : HashSet
    {
        public LinkedHashSet() { }
        public LinkedHashSet(int capacity) { }
        public LinkedHashSet(Collection c) : base(c) { }
    }

    public class TreeSet : AbstractSet, SortedSet
    {
        private readonly SortedSet<object> set;
        public TreeSet() { set = new SortedSet<object>(Comparer<object>.Create(Collections.NaturalCompare)); }
        public TreeSet(Comparator c) { set = new SortedSet<object>(Comparer<object>.Create(c.compare)); }
        public override int size() => set.Count;
        public override bool contains(object o) => set.Contains(o);
        public override bool add(object o) => set.Add(o);
        public override bool remove(object o) => set.Remove(o);
        public override void clear() => set.Clear();
        public object first() { if (set.Count == 0) throw new NoSuchElementException(); return set.Min; }
        public object last() { if (set.Count == 0) throw new NoSuchElementException(); return set.Max; }
        public override Iterator iterator() => new EnumeratorIterator(new List<object>(set), o => set.Remove(o));
    }

    /// <summary>A set of the constants of one converted Java enum, kept in ordinal order.</summary>
    public class EnumSet : AbstractSet, global::java.lang.Cloneable
    {
        private readonly SortedDictionary<int, object> items = new SortedDictionary<int, object>();
        private readonly global::java.lang.Class elementType;
        private EnumSet(global::java.lang.Class elementType) { this.elementType = elementType; }
        private static int Ord(object o) => ((global::java.lang.Enum)o).ordinal();
        public override int size() => items.Count;
        public override bool contains(object o) => o is global::java.lang.Enum e && items.TryGetValue(e.ordinal(), out object v) && ReferenceEquals(v, o);
        public override bool add(object o)
        {
            int k = Ord(o);
            if (items.ContainsKey(k)) return false;
            items[k] = o;
            return true;
        }
        public override bool remove(object o) => o is global::java.lang.Enum e && contains(e) && items.Remove(e.ordinal());
        public override void clear() => items.Clear();
        public override Iterator iterator() => new EnumeratorIterator(new List<object>(items.Values), o => items.Remove(Ord(o)));
        public new EnumSet clone() { var s = new EnumSet(elementType); s.addAll(this); return s; }

        public static EnumSet noneOf(global::java.lang.Class elementType) => new EnumSet(elementType);
        public static EnumSet allOf(global::java.lang.Class elementType)
        {
            var s = new EnumSet(elementType);
            foreach (object o in elementType.getEnumConstants()) s.add(o);
            return s;
        }
        public static EnumSet of(global::java.lang.Enum e, params global::java.lang.Enum[] rest)
        {
            var s = new EnumSet(e.getClass());
            s.add(e);
            foreach (var r in rest) s.add(r);
            return s;
        }
        public static EnumSet copyOf(Collection c)
        {
            if (c is EnumSet es) return es.clone();
            if (c.isEmpty()) throw new global::java.lang.IllegalArgumentException("Collection is empty");
            EnumSet s = null;
            foreach (object o in c) { s ??= new EnumSet(((global::java.lang.Object)o).getClass()); s.add(o); }
            return s;
        }
        public static EnumSet complementOf(EnumSet other)
        {
            EnumSet s = allOf(other.elementType);
            s.removeAll(other);
            return s;
        }
        /// <summary>
        /// When from comes after to, this gives an empty set, whereas Java's EnumSet.range throws
        /// IllegalArgumentException.
        /// </summary>
        public static EnumSet range(global::java.lang.Enum from, global::java.lang.Enum to)
        {
            var s = new EnumSet(from.getClass());
            foreach (object o in from.getClass().getEnumConstants())
            {
                int k = Ord(o);
                if (k >= from.ordinal() && k <= to.ordinal()) s.add(o);
            }
            return s;
        }
    }

    /// <summary>Hash map in insertion order (LinkedHashMap shares it); an identity variant for IdentityHashMap.</summary>
    public class HashMap : global::java.lang.Object, Map, global::java.lang.Cloneable
    {
        private readonly Dictionary<Key, int> index = new Dictionary<Key, int>();
        private readonly List<MapEntry> entries = new List<MapEntry>();
        private readonly IEqualityComparer<object> cmp;
        public HashMap() { }
        public HashMap(int capacity) { }
        public HashMap(int capacity, float loadFactor) { }
        public HashMap(Map m) { putAll(m); }
        internal HashMap(IEqualityComparer<object> cmp) { this.cmp = cmp; }
        protected HashMap(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) { }
        private Key K(object o) => new Key(o, cmp);

        internal sealed class MapEntry : global::java.lang.Object, Map.Entry
        {
            internal readonly object key;
            internal object value;
            public MapEntry(object key, object value) { this.key = key; this.value = value; }
            public object getKey() => key;
            public object getValue() => value;
            public object setValue(object v) { object old = value; value = v; return old; }
            public override bool equals(object obj) => obj is Map.Entry e && JavaEquality.Eq(key, e.getKey()) && JavaEquality.Eq(value, e.getValue());
            public override int hashCode() => JavaEquality.Hash(key) ^ JavaEquality.Hash(value);
            public override string toString() => JavaEquality.Str(key) + "=" + JavaEquality.Str(value);
        }

        public virtual int size() => index.Count;
        public virtual bool isEmpty() => index.Count == 0;
        public virtual object get(object key) => index.TryGetValue(K(key), out int i) ? entries[i].value : null;
        public virtual object getOrDefault(object key, object defaultValue) => index.TryGetValue(K(key), out int i) ? entries[i].value : defaultValue;
        public virtual bool containsKey(object key) => index.ContainsKey(K(key));
        public virtual bool containsValue(object value) => entries.Exists(e => e != null && JavaEquality.Eq(value, e.value));
        public virtual object put(object key, object value)
        {
            if (index.TryGetValue(K(key), out int i)) return entries[i].setValue(value);
            index[K(key)] = entries.Count;
            entries.Add(new MapEntry(key, value));
            return null;
        }
        /// <summary>Puts value, or the function of the old value and value; a null result removes the key.</summary>
        public virtual object merge(object key, object value, global::java.util.function.BiFunction remapping)
        {
            object old = get(key);
            object now = old == null ? value : remapping.apply(old, value);
            if (now == null) remove(key); else put(key, now);
            return now;
        }
        public virtual object putIfAbsent(object key, object value)
        {
            object v = get(key);
            if (v == null) put(key, value);
            return v;
        }
        public virtual object remove(object key)
        {
            if (!index.TryGetValue(K(key), out int i)) return null;
            object old = entries[i].value;
            index.Remove(K(key));
            entries.RemoveAt(i);
            for (int j = i; j < entries.Count; j++) index[K(entries[j].key)] = j;
            return old;
        }
        public virtual void clear() { index.Clear(); entries.Clear(); }
        public virtual void putAll(Map m)
        {
            foreach (Map.Entry e in m.entrySet()) put(e.getKey(), e.getValue());
        }
        public virtual Set keySet() => new View(this, 0);
        public virtual Collection values() => new View(this, 1);
        public virtual Set entrySet() => new View(this, 2);
        /// <summary>
        /// Always creates a HashMap, so a LinkedHashMap or TreeMap clones to a plain HashMap and a
        /// TreeMap loses its comparator; Java's clone keeps the class, and for TreeMap the
        /// comparator.
        /// </summary>
        public override object clone() { var m = new HashMap(cmp); m.putAll(this); return m; }

        public override bool equals(object obj)
        {
            if (ReferenceEquals(obj, this)) return true;
            if (obj is not Map m || m.size() != size()) return false;
            foreach (MapEntry e in entries) if (!m.containsKey(e.key) || !JavaEquality.Eq(e.value, m.get(e.key))) return false;
            return true;
        }
        public override int hashCode()
        {
            int h = 0;
            foreach (MapEntry e in entries) h += e.hashCode();
            return h;
        }
        public override string toString()
        {
            var parts = new List<string>();
            foreach (MapEntry e in entries) parts.Add(e.toString());
            return "{" + string.Join(", ", parts) + "}";
        }

        /// <summary>Live view of the keys (0), values (1) or entries (2); removal goes to the map.</summary>
        private sealed class View : AbstractSet
        {
            private readonly HashMap map;
            private readonly int kind;
            public View(HashMap map, int kind) { this.map = map; this.kind = kind; }
            private object Item(MapEntry e) => kind == 0 ? e.key : kind == 1 ? e.value : e;
            public override int size() => map.size();
            public override bool contains(object o) => kind == 0 ? map.containsKey(o) : kind == 1 ? map.containsValue(o) : base.contains(o);
            public override Iterator iterator()
            {
                var snapshot = new List<object>();
                var keys = new List<object>();
                foreach (MapEntry e in map.entries) { snapshot.Add(Item(e)); keys.Add(e.key); }
                int pos = -1;
                return new EnumeratorIterator(Walk(snapshot, () => pos++), _ => map.remove(keys[pos]));
            }
            private static IEnumerable<object> Walk(List<object> items, Action step)
            {
                foreach (object o in items) { step(); yield return o; }
            }
            public override bool remove(object o)
            {
                if (kind == 0) { if (!map.containsKey(o)) return false; map.remove(o); return true; }
                return base.remove(o);
            }
            public override void clear() => map.clear();
        }
    }

    public class LinkedHashMap : HashMap
    {
        public LinkedHashMap() { }
        public LinkedHashMap(int capacity) { }
    }

    public class IdentityHashMap : HashMap
    {
        public IdentityHashMap() : base(JavaEquality.Identity.Instance) { }
        public IdentityHashMap(int capacity) : base(JavaEquality.Identity.Instance) { }
    }

    /// <summary>
    /// Only keySet, values, firstKey and lastKey sort; get, put, entrySet, equals and toString work
    /// on the inherited insertion-ordered hash map. Java's TreeMap orders all of them by the
    /// comparator and throws NullPointerException for a null key under natural ordering, which this
    /// accepts.
    /// </summary>
    public class TreeMap : HashMap
    {
        private readonly Comparator comparator;
        public TreeMap() { }
        public TreeMap(Comparator comparator) { this.comparator = comparator; }
        private List<object> SortedKeys()
        {
            var keys = AbstractCollection.Snapshot(base.keySet());
            Collections.sortList(keys, comparator);
            return keys;
        }
        /// <summary>
        /// Returns a sorted copy, so removing from it leaves the map unchanged, unlike Java's
        /// TreeMap, whose keySet is a live view.
        /// </summary>
        public override Set keySet()
        {
            var s = new LinkedHashSet();
            foreach (object k in SortedKeys()) s.add(k);
            return s;
        }
        public override Collection values()
        {
            var l = new ArrayList();
            foreach (object k in SortedKeys()) l.add(get(k));
            return l;
        }
        public object firstKey() { List<object> k = SortedKeys(); if (k.Count == 0) throw new NoSuchElementException(); return k[0]; }
        public object lastKey() { List<object> k = SortedKeys(); if (k.Count == 0) throw new NoSuchElementException(); return k[k.Count - 1]; }
    }

    /// <summary>Java's growable bit set over a ulong array.</summary>
    public class BitSet : global::java.lang.Object, global::java.lang.Cloneable
    {
        private ulong[] words;
        public BitSet() : this(64) { }
        /// <summary>
        /// Always allocates at least one 64-bit word, so BitSet(0).size() is 64 where Java gives 0,
        /// and a negative nbits is accepted here where Java throws NegativeArraySizeException.
        /// </summary>
        public BitSet(int nbits) { words = new ulong[global::System.Math.Max(1, (nbits + 63) >> 6)]; }
        private void Ensure(int word)
        {
            if (word >= words.Length) global::System.Array.Resize(ref words, global::System.Math.Max(words.Length * 2, word + 1));
        }
        public bool get(int i) => (i >> 6) < words.Length && (words[i >> 6] & (1UL << (i & 63))) != 0;
        public void set(int i) { Ensure(i >> 6); words[i >> 6] |= 1UL << (i & 63); }
        public void set(int i, bool value) { if (value) set(i); else clear(i); }
        public void set(int from, int to) { for (int i = from; i < to; i++) set(i); }
        public void clear(int i) { if ((i >> 6) < words.Length) words[i >> 6] &= ~(1UL << (i & 63)); }
        public void clear(int from, int to) { for (int i = from; i < to; i++) clear(i); }
        public void clear() => global::System.Array.Clear(words);
        public void flip(int i) => set(i, !get(i));
        public int cardinality()
        {
            int n = 0;
            foreach (ulong w in words) n += global::System.Numerics.BitOperations.PopCount(w);
            return n;
        }
        public bool isEmpty() => global::System.Array.TrueForAll(words, w => w == 0);
        public int length()
        {
            for (int w = words.Length - 1; w >= 0; w--)
                if (words[w] != 0) return w * 64 + 64 - global::System.Numerics.BitOperations.LeadingZeroCount(words[w]);
            return 0;
        }
        public int size() => words.Length * 64;
        public int nextSetBit(int from)
        {
            if (from < 0) throw new global::java.lang.IndexOutOfBoundsException("fromIndex < 0: " + from);
            for (int i = from, n = words.Length * 64; i < n; i++) if (get(i)) return i;
            return -1;
        }
        public int nextClearBit(int from)
        {
            int i = from;
            while (get(i)) i++;
            return i;
        }
        public int previousSetBit(int from)
        {
            for (int i = from; i >= 0; i--) if (get(i)) return i;
            return -1;
        }
        public void or(BitSet other) { Ensure(other.words.Length - 1); for (int i = 0; i < other.words.Length; i++) words[i] |= other.words[i]; }
        public void and(BitSet other) { for (int i = 0; i < words.Length; i++) words[i] &= i < other.words.Length ? other.words[i] : 0; }
        public void andNot(BitSet other) { for (int i = 0; i < words.Length && i < other.words.Length; i++) words[i] &= ~other.words[i]; }
        public void xor(BitSet other) { Ensure(other.words.Length - 1); for (int i = 0; i < other.words.Length; i++) words[i] ^= other.words[i]; }
        public bool intersects(BitSet other)
        {
            for (int i = 0; i < words.Length && i < other.words.Length; i++) if ((words[i] & other.words[i]) != 0) return true;
            return false;
        }
        public override object clone() { var b = (BitSet)MemberwiseClone(); b.words = (ulong[])words.Clone(); return b; }
        public override bool equals(object obj)
        {
            if (obj is not BitSet b) return false;
            for (int i = 0, n = global::System.Math.Max(words.Length, b.words.Length); i < n; i++)
                if ((i < words.Length ? words[i] : 0) != (i < b.words.Length ? b.words[i] : 0)) return false;
            return true;
        }
        public override int hashCode()
        {
            long h = 1234;
            for (int i = words.Length; --i >= 0;) h ^= (long)words[i] * (i + 1);
            return (int)((h >> 32) ^ h);
        }
        public override string toString()
        {
            var parts = new List<string>();
            for (int i = nextSetBit(0); i >= 0; i = nextSetBit(i + 1)) parts.Add(i.ToString(CultureInfo.InvariantCulture));
            return "{" + string.Join(", ", parts) + "}";
        }
    }

    public static class Collections
    {
        internal static int NaturalCompare(object a, object b) => a is global::java.lang.Comparable c ? c.compareTo(b) : ((IComparable)a).CompareTo(b);

        /// <summary>Stable sort (as Java's) of a .NET list by a comparator, or by natural order when it is null.</summary>
        internal static void sortList(List<object> items, Comparator c)
        {
            object[] a = items.ToArray();
            Arrays.sort(a, c);
            for (int i = 0; i < a.Length; i++) items[i] = a[i];
        }

        public static void sort(List list) => sort(list, null);
        public static void sort(List list, Comparator c)
        {
            object[] a = list.toArray();
            Arrays.sort(a, c);
            for (int i = 0; i < a.Length; i++) list.set(i, a[i]);
        }
        public static void reverse(List list)
        {
            for (int i = 0, j = list.size() - 1; i < j; i++, j--)
            {
                object t = list.get(i);
                list.set(i, list.get(j));
                list.set(j, t);
            }
        }
        public static void swap(List list, int i, int j)
        {
            object t = list.get(i);
            list.set(i, list.get(j));
            list.set(j, t);
        }
        public static object max(Collection c, Comparator cmp)
        {
            object best = null;
            bool first = true;
            foreach (object o in c)
            {
                if (first || (cmp != null ? cmp.compare(o, best) : NaturalCompare(o, best)) > 0) best = o;
                first = false;
            }
            if (first) throw new NoSuchElementException();
            return best;
        }
        public static object min(Collection c, Comparator cmp)
        {
            object best = null;
            bool first = true;
            foreach (object o in c)
            {
                if (first || (cmp != null ? cmp.compare(o, best) : NaturalCompare(o, best)) < 0) best = o;
                first = false;
            }
            if (first) throw new NoSuchElementException();
            return best;
        }
        public static List singletonList(object o) => new ReadOnlyList(new List<object> { o });
        public static Set singleton(object o) { var s = new HashSet(); s.add(o); return new ReadOnlySet(s); }
        public static List emptyList() => new ReadOnlyList(new List<object>());
        public static Set emptySet() => new ReadOnlySet(new HashSet());
        /// <summary>
        /// Returns a new mutable HashMap, while Java's emptyMap is immutable and throws
        /// UnsupportedOperationException on put.
        /// </summary>
        public static Map emptyMap() => new HashMap();
        /// <summary>
        /// Wraps a snapshot taken now, so later changes to the list do not show through, whereas
        /// Java's unmodifiableList and unmodifiableCollection are live read-only views.
        /// </summary>
        public static List unmodifiableList(List list) => new ReadOnlyList(AbstractCollection.Snapshot(list));
        public static Set unmodifiableSet(Set set) => new ReadOnlySet(set);
        public static Collection unmodifiableCollection(Collection c) => new ReadOnlyList(AbstractCollection.Snapshot(c));
        public static bool addAll(Collection c, params object[] items)
        {
            bool changed = false;
            foreach (object o in items) changed |= c.add(o);
            return changed;
        }
        public static Comparator reverseOrder() => new Reversed(null);
        public static Comparator reverseOrder(Comparator c) => new Reversed(c);

        private sealed class Reversed : global::java.lang.Object, Comparator
        {
            private readonly Comparator c;
            public Reversed(Comparator c) { this.c = c; }
            public int compare(object a, object b) => c != null ? c.compare(b, a) : NaturalCompare(b, a);
        }

        private sealed class ReadOnlyList : AbstractList
        {
            private readonly List<object> items;
            public ReadOnlyList(List<object> items) { this.items = items; }
            public override int size() => items.Count;
            public override object get(int index) => items[index];
        }

        private sealed class ReadOnlySet : AbstractSet
        {
            private readonly Set inner;
            public ReadOnlySet(Set inner) { this.inner = inner; }
            public override int size() => inner.size();
            public override bool contains(object o) => inner.contains(o);
            public override Iterator iterator()
            {
                var items = Snapshot(inner);
                return new EnumeratorIterator(items, null);
            }
        }
    }

    public static class Arrays
    {
        private static int Cmp(Comparator c, object a, object b) => c != null ? c.compare(a, b) : Collections.NaturalCompare(a, b);

        /// <summary>Java's object sort is stable; a merge over an index keeps equal items in order.</summary>
        public static void sort(object[] a, Comparator c) => sort(a, 0, a.Length, c);
        public static void sort(object[] a) => sort(a, 0, a.Length, null);
        public static void sort(object[] a, int from, int to, Comparator c)
        {
            var keyed = new KeyValuePair<object, int>[to - from];
            for (int i = from; i < to; i++) keyed[i - from] = new KeyValuePair<object, int>(a[i], i);
            global::System.Array.Sort(keyed, (x, y) =>
            {
                int r = Cmp(c, x.Key, y.Key);
                return r != 0 ? r : x.Value.CompareTo(y.Value);
            });
            for (int i = from; i < to; i++) a[i] = keyed[i - from].Key;
        }
        public static void sort(int[] a) => global::System.Array.Sort(a);
        public static void sort(int[] a, int from, int to) => global::System.Array.Sort(a, from, to - from);
        public static void sort(float[] a) => global::System.Array.Sort(a);
        public static void sort(float[] a, int from, int to) => global::System.Array.Sort(a, from, to - from);
        public static void sort(double[] a) => global::System.Array.Sort(a);
        public static void sort(long[] a) => global::System.Array.Sort(a);

        public static int binarySearch(int[] a, int key) => binarySearch(a, 0, a.Length, key);
        public static int binarySearch(int[] a, int from, int to, int key)
        {
            int r = global::System.Array.BinarySearch(a, from, to - from, key);
            return r >= 0 ? r : -((~r) + 1);
        }
        public static int binarySearch(float[] a, float key) => binarySearch(a, 0, a.Length, key);
        public static int binarySearch(float[] a, int from, int to, float key)
        {
            int r = global::System.Array.BinarySearch(a, from, to - from, key);
            return r >= 0 ? r : -((~r) + 1);
        }
        public static int binarySearch(double[] a, double key)
        {
            int r = global::System.Array.BinarySearch(a, key);
            return r >= 0 ? r : -((~r) + 1);
        }
        public static int binarySearch(long[] a, long key)
        {
            int r = global::System.Array.BinarySearch(a, key);
            return r >= 0 ? r : -((~r) + 1);
        }
        public static int binarySearch(object[] a, object key, Comparator c)
        {
            int lo = 0, hi = a.Length - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) >>> 1;
                int r = Cmp(c, a[mid], key);
                if (r < 0) lo = mid + 1; else if (r > 0) hi = mid - 1; else return mid;
            }
            return -(lo + 1);
        }

        public static T[] copyOf<T>(T[] a, int newLength)
        {
            var r = (T[])global::System.Array.CreateInstance(a.GetType().GetElementType(), newLength);
            global::System.Array.Copy(a, r, global::System.Math.Min(a.Length, newLength));
            return r;
        }
        public static T[] copyOfRange<T>(T[] a, int from, int to)
        {
            var r = (T[])global::System.Array.CreateInstance(a.GetType().GetElementType(), to - from);
            global::System.Array.Copy(a, from, r, 0, global::System.Math.Min(a.Length - from, to - from));
            return r;
        }

        public static void fill<T>(T[] a, T value) => global::System.Array.Fill(a, value);
        public static void fill<T>(T[] a, int from, int to, T value) => global::System.Array.Fill(a, value, from, to - from);

        /// <summary>
        /// Elements compare with .NET's default Equals, so for float or double arrays 0.0 and -0.0
        /// count as equal here, while Java's Arrays.equals compares their bit patterns and treats
        /// them as different.
        /// </summary>
        public static bool equals<T>(T[] a, T[] b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null || a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (!EqualityComparer<T>.Default.Equals(a[i], b[i])) return false;
            }
            return true;
        }

        public static int hashCode(int[] a)
        {
            if (a == null) return 0;
            int h = 1;
            foreach (int v in a) h = 31 * h + v;
            return h;
        }
        public static int hashCode(float[] a)
        {
            if (a == null) return 0;
            int h = 1;
            foreach (float v in a) h = 31 * h + global::java.lang.Float.floatToIntBits(v);
            return h;
        }
        public static int hashCode(object[] a)
        {
            if (a == null) return 0;
            int h = 1;
            foreach (object v in a) h = 31 * h + JavaEquality.Hash(v);
            return h;
        }

        public static string toString(int[] a) => a == null ? "null" : "[" + string.Join(", ", a) + "]";
        public static string toString(float[] a) => a == null ? "null" : "[" + string.Join(", ", global::System.Array.ConvertAll(a, global::java.lang.Float.toString)) + "]";
        public static string toString(double[] a) => a == null ? "null" : "[" + string.Join(", ", global::System.Array.ConvertAll(a, global::java.lang.Double.toString)) + "]";
        public static string toString(object[] a) => a == null ? "null" : "[" + string.Join(", ", global::System.Array.ConvertAll(a, JavaEquality.Str)) + "]";

        /// <summary>
        /// Copies the array into a growable ArrayList, whereas Java's asList is fixed-size and
        /// writes through to the array, so add works here and set leaves the array untouched.
        /// </summary>
        public static List asList(params object[] a) => new ArrayList(new ArrayWrap(a));

        private sealed class ArrayWrap : AbstractList
        {
            private readonly object[] a;
            public ArrayWrap(object[] a) { this.a = a; }
            public override int size() => a.Length;
            public override object get(int index) => a[index];
        }
    }

    public static class Objects
    {
        public static object requireNonNull(object o) => o ?? throw new global::java.lang.NullPointerException();
        public static object requireNonNull(object o, string message) => o ?? throw new global::java.lang.NullPointerException(message);
        public static bool equals(object a, object b) => JavaEquality.Eq(a, b);
        public static int hashCode(object o) => JavaEquality.Hash(o);
        public static int hash(params object[] values) => Arrays.hashCode(values);
        public static bool isNull(object o) => o == null;
        public static bool nonNull(object o) => o != null;
    }

    public class Date : global::java.lang.Object
    {
        private readonly DateTime time = DateTime.Now;
        public long getTime() => new DateTimeOffset(time).ToUnixTimeMilliseconds();
        /// <summary>
        /// The pattern has no time zone field, unlike Java's Date.toString, which prints the zone
        /// between the time and the year.
        /// </summary>
        public override string toString() => time.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
    }

    public class NoSuchElementException : global::java.lang.RuntimeException
    {
        public NoSuchElementException() { }
        public NoSuchElementException(string message) : base(message) { }
    }

    public class ConcurrentModificationException : global::java.lang.RuntimeException
    {
        public ConcurrentModificationException() { }
    }

    public class EmptyStackException : global::java.lang.RuntimeException
    {
        public EmptyStackException() { }
    }

    /// <summary>Java's printf-style formatting for the few patterns the callers use (%s %d %f %x %n).</summary>
    internal static class Formatting
    {
        public static string format(string format, object[] args)
        {
            var sb = new global::System.Text.StringBuilder();
            int arg = 0;
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (c != '%' || i + 1 >= format.Length) { sb.Append(c); continue; }
                int j = i + 1;
                while (j < format.Length && "-+ 0#.123456789".IndexOf(format[j]) >= 0) j++;
                string spec = format.Substring(i + 1, j - i - 1);
                char conv = format[j];
                i = j;
                int dot = spec.IndexOf('.');
                // The precision is used only by %f and %e; Java's %s also uses it to truncate the
                // text, which this never does.
                int prec = dot >= 0 ? int.Parse(spec.Substring(dot + 1), CultureInfo.InvariantCulture) : 6;
                string text = conv switch
                {
                    '%' => "%",
                    'n' => "\n",
                    'd' => Convert.ToInt64(args[arg++], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture),
                    'x' => Convert.ToInt64(args[arg++], CultureInfo.InvariantCulture).ToString("x"),
                    'f' => Convert.ToDouble(args[arg++], CultureInfo.InvariantCulture).ToString("F" + prec, CultureInfo.InvariantCulture),
                    'e' => Convert.ToDouble(args[arg++], CultureInfo.InvariantCulture).ToString("e" + prec, CultureInfo.InvariantCulture),
                    _ => JavaEquality.Str(args[arg++]),
                };
                string width = dot >= 0 ? spec.Substring(0, dot) : spec;
                bool left = width.StartsWith('-');
                width = width.TrimStart('-', '+', ' ', '0', '#');
                if (width.Length > 0)
                {
                    int w = int.Parse(width, CultureInfo.InvariantCulture);
                    text = left ? text.PadRight(w) : text.PadLeft(w, spec.StartsWith('0') ? '0' : ' ');
                }
                sb.Append(text);
            }
            return sb.ToString();
        }
    }
}

namespace java.util.function
{
    public interface Function { object apply(object t); }
    public interface BiFunction
    {
        object apply(object t, object u);
        public static class __DefaultMethods
        {
            public static BiFunction andThen(BiFunction f, Function after) => new Then(f, after);
            private sealed class Then : global::java.lang.Object, BiFunction
            {
                private readonly BiFunction f;
                private readonly Function after;
                internal Then(BiFunction f, Function after) { this.f = f; this.after = after; }
                public object apply(object t, object u) => after.apply(f.apply(t, u));
            }
        }
    }
    public interface Consumer { void accept(object t); }
    public interface BiConsumer { void accept(object t, object u); }
    public interface Supplier { object get(); }
    public interface Predicate { bool test(object t); }
    public interface ToIntFunction { int applyAsInt(object t); }
    public interface ToLongFunction { long applyAsLong(object t); }
    public interface ToDoubleFunction { double applyAsDouble(object t); }
    public interface IntFunction { object apply(int i); }
    public interface UnaryOperator : Function { }
}

namespace java.util
{
    /// <summary>A value that may be absent.</summary>
    public sealed class Optional : global::java.lang.Object
    {
        private static readonly Optional EMPTY = new Optional(null);
        private readonly object value;
        private Optional(object value) { this.value = value; }
        public static Optional empty() => EMPTY;
        public static Optional ofNullable(object value) => value == null ? EMPTY : new Optional(value);
        public bool isPresent() => value != null;
        public object get() => value ?? throw new NoSuchElementException();
    }

    public static class CollectionStreams
    {
        /// <summary>A sequential stream over the collection's elements.</summary>
        public static global::java.util.stream.Stream stream(this Collection c) => new global::java.util.stream.Stream(c);
    }
}

namespace java.util.stream
{
    /// <summary>The elements of a collection, in its iteration order.</summary>
    public sealed class Stream : global::java.lang.Object
    {
        private readonly global::java.util.Collection source;
        internal Stream(global::java.util.Collection source) { this.source = source; }
        public global::java.util.Optional findFirst()
        {
            global::java.util.Iterator it = source.iterator();
            // A null first element yields an empty Optional, whereas Java's findFirst throws
            // NullPointerException when the selected element is null.
            return it.hasNext() ? global::java.util.Optional.ofNullable(it.next()) : global::java.util.Optional.empty();
        }
    }
}
