namespace org.renleza.lib3d2.buffers
{
	/// <summary>
	/// Geometry container that is also a movable, pickable scene object: update and refresh
	/// rebuild the display data after the arrays changed.
	/// </summary>
	public interface IC3DSuperGeometryContainer : IC3DGeometryContainer, IC3DMutableObject, IC3DIntersectableObject
	{
		void update();

		void refresh();

		bool allFacesAreConvex();
	}
}
