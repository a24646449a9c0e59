namespace org.renleza.util
{
	/// <summary>
	/// Bit set for handles that are spread over a wide range.
	/// </summary>
	public class SparseBitSet : global::java.util.BitSet
	{
		public SparseBitSet()
		{
		}
	}
}
