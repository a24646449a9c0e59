namespace org.renleza.lib3d2
{
	/// <summary>
	/// Anything placed in the 3D scene: it has a bounding box and a number of faces. NO_OBJECT stands for "nothing
	/// selected" and has an empty box.
	/// </summary>
	public interface IC3DObject
	{
		public static readonly IC3DObject NO_OBJECT = new NoObject();

		C3DBoundingBox getBoundingBox();

		int getFaceCount();

		private sealed class NoObject : global::java.lang.Object, IC3DObject
		{
			public C3DBoundingBox getBoundingBox()
			{
				return new C3DBoundingBox();
			}

			public int getFaceCount()
			{
				return 0;
			}
		}
	}
}
