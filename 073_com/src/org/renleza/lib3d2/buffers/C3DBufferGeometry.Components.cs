namespace org.renleza.lib3d2.buffers
{
	public sealed partial class C3DBufferGeometry
	{
		public sealed partial class Components
		{
			/// <summary>
			/// The face and edge objects of the geometry, next to vertices.
			/// </summary>
			internal C3DBufferGeometry.Face[] faces;

			internal C3DBufferGeometry.Edge[] edges;
		}
	}
}
