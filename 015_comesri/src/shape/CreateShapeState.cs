using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;

namespace com.esri.shape
{
    /// <summary>
    /// Creates a new shape of one face (a polygon, or an open polyline) from drawn points: the
    /// shape is made with the state, doing the state adds it to the scene and undoing takes it out.
    /// </summary>
    internal sealed class CreateShapeState : AbstractShapeOperationState
    {
        internal const string NAME = "Shape";
        private readonly Editor3DState est;

        /// <param name="vertices">the polygon's positions, xyz after xyz</param>
        internal CreateShapeState(Editor3DState est, float[] vertices)
        {
            this.est = est;
            Geometry = est.CreateShape(NAME, vertices);
        }

        /// <param name="texcoords">a texture coordinate pair per position, or null</param>
        /// <param name="material">the material of the face, or null</param>
        internal CreateShapeState(Editor3DState est, float[] vertices, float[] texcoords, C3DMaterial material)
        {
            this.est = est;
            Geometry = texcoords == null && material == null
                ? est.CreateShape(NAME, vertices)
                : est.CreateShape(NAME, vertices, texcoords, material);
        }

        /// <summary>
        /// A shape through the points; an open polyline when polyline is set.
        /// </summary>
        internal CreateShapeState(Editor3DState est, IList<Vector3Df> points, bool polyline)
            : this(est, ToArray(points))
        {
            if (polyline)
                Geometry.IsClosedPolygon = false;
        }

        private static float[] ToArray(IList<Vector3Df> points)
        {
            var result = new float[3 * points.Count];
            for (int i = 0; i < points.Count; i++)
                System.Array.Copy(points[i].c, 0, result, 3 * i, 3);
            return result;
        }

        /// <summary>
        /// The shape that the state creates.
        /// </summary>
        internal ToolShape Geometry { get; }

        internal override AbstractShapeOperationState DoInternal()
        {
            est.ModifyScene(new[] { Geometry }, null, false);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            est.ModifyScene(null, new[] { Geometry }, false);
            return this;
        }
    }
}
