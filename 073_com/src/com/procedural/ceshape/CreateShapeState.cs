using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;

namespace com.procedural.ceshape
{
	/// <summary>
	/// Creates a new shape of one face (a polygon, or an open polyline) from drawn points: the shape
	/// is made when the state is, and doing the state adds it to the scene, undoing takes it out.
	/// </summary>
	public class CreateShapeState : IShapeOperationState
	{
		public const string NAME = "Shape";

		private readonly Editor3DState est;
		private readonly IShape geometry;

		/// <param name="vertices">the polygon's positions, xyz after xyz</param>
		public CreateShapeState(Editor3DState est, float[] vertices)
		{
			this.est = est;
			geometry = est.newShape(NAME, vertices);
		}

		/// <param name="vertices">the polygon's positions, xyz after xyz</param>
		/// <param name="texcoords">a texture coordinate pair per position, or null</param>
		/// <param name="material">the material of the face, or null</param>
		public CreateShapeState(Editor3DState est, float[] vertices, float[] texcoords, IC3DMaterial material)
		{
			this.est = est;
			geometry = texcoords == null && material == null ? est.newShape(NAME, vertices) : est.newShape(NAME, vertices, texcoords, material);
		}

		/// <summary>A shape of one line segment.</summary>
		public CreateShapeState(Editor3DState est, Vector3Df start, Vector3Df end)
			: this(est, new float[] { start.c[0], start.c[1], start.c[2], end.c[0], end.c[1], end.c[2] })
		{
			geometry.setIsClosedPolygon(false);
		}

		/// <summary>A shape through the points of a list; an open polyline when polyline is set.</summary>
		public CreateShapeState(Editor3DState est, java.util.List points, bool polyline)
			: this(est, toArray(points))
		{
			if (polyline)
			{
				geometry.setIsClosedPolygon(false);
			}
		}

		private static float[] toArray(java.util.List points)
		{
			float[] result = new float[3 * points.size()];
			for (int i = 0; i < points.size(); i++)
			{
				System.Array.Copy(((Vector3Df)points.get(i)).c, 0, result, 3 * i, 3);
			}
			return result;
		}

		/// <summary>The shape that the state creates.</summary>
		public virtual IShape getGeometry()
		{
			return geometry;
		}

		protected internal override IShapeOperationState doInternal()
		{
			est.modifyScene(java.util.Collections.singleton(geometry), null, false);
			return this;
		}

		protected internal override IShapeOperationState undoInternal()
		{
			est.modifyScene(null, java.util.Collections.singleton(geometry), false);
			return this;
		}
	}
}
