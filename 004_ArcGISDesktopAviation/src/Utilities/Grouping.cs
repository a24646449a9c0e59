namespace ArcGIS.Desktop.Aviation.Utilities
{
	/// <summary>A group's key with the count of its members.</summary>
	internal sealed class Grouping<TKey, TCount>
	{
		public Grouping(TKey key, TCount groupCount)
		{
			Key = key;
			GroupCount = groupCount;
		}

		public TKey Key { get; }

		public TCount GroupCount { get; }
	}
}
