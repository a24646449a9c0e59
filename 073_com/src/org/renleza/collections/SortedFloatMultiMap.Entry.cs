namespace org.renleza.collections
{
	public sealed partial class SortedFloatMultiMap
	{
		internal partial class Entry
		{
			/// <summary>
			/// The key and the value of one stored pair.
			/// </summary>
			internal readonly float key;

			internal readonly object value;
		}
	}
}
