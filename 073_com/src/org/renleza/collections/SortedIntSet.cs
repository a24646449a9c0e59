namespace org.renleza.collections
{
	using global::System;

	/// <summary>
	/// Set of ints kept as a sorted array; lookups are binary searches.
	/// </summary>
	public sealed class SortedIntSet : global::java.lang.Object
	{
		private int[] values = new int[8];

		private int count;

		public SortedIntSet()
		{
		}

		public SortedIntSet(int[] values)
		{
			foreach (int v in values)
			{
				this.add(v);
			}
		}

		public bool add(int v)
		{
			int i = Array.BinarySearch(this.values, 0, this.count, v);
			if (i >= 0)
			{
				return false;
			}
			i = ~i;
			if (this.count == this.values.Length)
			{
				Array.Resize(ref this.values, this.values.Length * 2);
			}
			Array.Copy(this.values, i, this.values, i + 1, this.count - i);
			this.values[i] = v;
			this.count++;
			return true;
		}

		public bool contains(int v)
		{
			return Array.BinarySearch(this.values, 0, this.count, v) >= 0;
		}

		public int size()
		{
			return this.count;
		}

		/// <summary>
		/// The values in ascending order, in a new array.
		/// </summary>
		public int[] toArray()
		{
			return global::java.util.Arrays.copyOf(this.values, this.count);
		}
	}
}
