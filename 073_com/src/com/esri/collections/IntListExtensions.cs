global using IntList = com.esri.collections.IntList;
global using static com.esri.collections.IntListExtensions;

using System.Collections.Generic;

namespace com.esri.collections
{
	/// <summary>
	/// The list of ints in the call forms this part's (Java-style) callers use.
	/// </summary>
	internal static class IntListExtensions
	{
		extension(IntList l)
		{
			internal int get(int i) => l[i];
			internal int size() => l.Count;
			internal bool isEmpty() => l.Count == 0;
			internal void add(int e) => l.Add(e);
			internal void add(int idx, int e) => l.Insert(idx, e);
			internal void set(int i, int v) => l[i] = v;
			internal bool contains(int v) => l.Contains(v);
			internal int indexOf(int v) => l.IndexOf(v);
			internal void clear() => l.Clear();
			internal void sort() => l.Sort();
			internal int[] toSimpleArray() => l.ToArray();

			/// <summary>
			/// A copy of the entries (the callers read it up to size()).
			/// </summary>
			internal object _getArray() => l.ToArray();

			/// <summary>
			/// Removes the entry at index and returns its value.
			/// </summary>
			internal int remove(int index)
			{
				int old = l[index];
				l.RemoveAt(index);
				return old;
			}

			internal void addAll(ICollection<int> src) => l.AddRange(src);

			/// <summary>
			/// Adds e unless the list already holds it; true if it was added.
			/// </summary>
			internal bool addIfUnique(int e)
			{
				if (l.Contains(e))
					return false;
				l.Add(e);
				return true;
			}

			internal void addAllIfUnique(ICollection<int> src) => l.AddRangeIfUnique(src);

			/// <summary>
			/// Removes every entry whose value is in values.
			/// </summary>
			internal void removeValues(IntList values) => l.RemoveAll(values.Contains);

			/// <summary>
			/// The entries as boxed integers, in order.
			/// </summary>
			internal java.util.Iterator iterator() => new Entries(l);
		}

		private sealed class Entries(IntList l) : java.util.Iterator
		{
			private int position;

			public bool hasNext() => position < l.Count;

			public object next() => java.lang.Integer.valueOf(l[position++]);

			public void remove() => l.RemoveAt(--position);
		}
	}
}
