/*
 * Holds two untyped values, set by the constructor and free to change afterwards.
 */
namespace org.renleza.util
{
	/// <summary>A pair of values.</summary>
	public class Tuple2 : java.lang.Object
	{
		public object left;
		public object right;

		public Tuple2(object left, object right)
		{
			this.left = left;
			this.right = right;
		}
	}
}
