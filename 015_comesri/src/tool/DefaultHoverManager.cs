/*
 * Keeps the hovered buffer-geometry component, its predecessor and a prevented component in static
 * fields on the interface, shared by every hover manager. GetCurrentComponent looks a component up
 * again in its geometry, so a stale reference can be replaced after the geometry changes.
 * DefaultHoveredManager allows both edges and vertices and reports each change to the editor.
 */
using com.esri.lib3d.buffers;
namespace com.esri.tool
{
	interface IHoverManager
	{
		internal static C3DBufferGeometry.Component preventComponent;
		internal static C3DBufferGeometry.Component hoveredComponent;
		internal static C3DBufferGeometry.Component previousHoveredComponent;

		bool AllowEdges { get; }
		bool AllowVertices { get; }
		void SetHoveredComponent(C3DCursor cursor, C3DBufferGeometry.Component c);

		/// <summary>
		/// Faces and vertices are found by index, edges by face index and position within the face;
		/// any other type, or an index out of range, gives null.
		/// </summary>
		public static C3DBufferGeometry.Component GetCurrentComponent(C3DBufferGeometry.Component old)
		{
			try
			{
				if (old is C3DBufferGeometry.Face)
					return old.Geometry.GetFace(old.Index);
				if (old is C3DBufferGeometry.Edge old_each)
					return old.Geometry.GetEdge(old_each.FaceIndex, old_each.RelativePositionInFace);
				if (old is C3DBufferGeometry.Vertex)
					return old.Geometry.GetVertex(old.Index);
			}
			catch (System.IndexOutOfRangeException) {}
			return null;
		}
	}

	class DefaultHoveredManager : IHoverManager
	{
		private readonly Editor3DState est;

		internal DefaultHoveredManager(Editor3DState est)
		{
			this.est = est;
		}
		public bool AllowEdges
		{
			get
			{
				return true;
			}
		}
		public bool AllowVertices
		{
			get
			{
				return true;
			}
		}
		public void SetHoveredComponent(C3DCursor cursor, C3DBufferGeometry.Component c)
		{
			// Repeated calls with the same component do nothing, so the editor is notified only on
			// a change.
			if (c != IHoverManager.hoveredComponent)
			{
				IHoverManager.previousHoveredComponent = IHoverManager.hoveredComponent;
				IHoverManager.hoveredComponent = c;
				est.SetHoverObject(IHoverManager.hoveredComponent, true);
			}
		}
	}
}
