namespace org.renleza.math
{
	/// <summary>
	/// Four floats in c; a plane is stored as its normal (c[0], c[1], c[2]) and offset c[3].
	/// </summary>
	public class Vector4Df : global::java.lang.Object
	{
		public readonly float[] c;

		public Vector4Df() : this(0f, 0f, 0f, 0f)
		{
		}

		public Vector4Df(float x, float y, float z, float w)
		{
			this.c = new float[] { x, y, z, w };
		}
	}
}
