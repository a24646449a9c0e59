namespace org.renleza.collections
{
	/// <summary>
	/// Sorted map that keeps every value put under a key: a put never replaces, it inserts next to
	/// the entries of the same key.
	/// </summary>
	public abstract class SimpleSortedMultiMap : SimpleSortedMap
	{
		protected SimpleSortedMultiMap()
		{
		}

		protected SimpleSortedMultiMap(int capacity) : base(capacity)
		{
		}

		protected internal override object _put(int index, object value)
		{
			this.insertAt(index >= 0 ? index : -index - 1, value);
			return null;
		}
	}
}
