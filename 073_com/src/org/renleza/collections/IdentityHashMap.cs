namespace org.renleza.collections
{
	/// <summary>
	/// Map that tells its keys apart by reference, not by equals.
	/// </summary>
	public class IdentityHashMap : global::java.util.IdentityHashMap
	{
		public IdentityHashMap()
		{
		}

		public IdentityHashMap(int capacity) : base(capacity)
		{
		}
	}
}
