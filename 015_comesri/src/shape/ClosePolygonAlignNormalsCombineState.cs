using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;

namespace com.esri.shape
{
    /// <summary>
    /// Finishes a drawn polygon: its faces are turned to face the viewer, it is closed, and it is
    /// combined into the shape it was drawn on (when there is one and combine is set).
    /// </summary>
    internal sealed class ClosePolygonAlignNormalsCombineState : AbstractShapeOperationState
    {
        private readonly Editor3DState est;
        private readonly ToolShape geometry;
        private readonly List<ISelectable> facesToFlip = new();
        private readonly ReverseNormalState reverseNormalsState;
        private readonly CombineFacesState combineFacesState;
        private readonly bool wasClosed;

        /// <param name="negatedViewVector">towards the viewer; faces pointing away are flipped
        /// (null flips none)</param>
        /// <param name="intersectEdges">join the corners the two shapes share</param>
        internal ClosePolygonAlignNormalsCombineState(Editor3DState est, ToolShape geometry, Vector3Df negatedViewVector,
            ToolShape targetGeometry, bool combine, bool intersectEdges)
        {
            this.est = est;
            this.geometry = geometry;
            wasClosed = geometry.IsClosedPolygon;
            if (negatedViewVector != null)
                foreach (C3DBufferGeometry.Face face in geometry.FaceComponents)
                    if (negatedViewVector.Dot(face.Normal) < 0f)
                        facesToFlip.Add(face);
            reverseNormalsState = new ReverseNormalState(facesToFlip);
            if (targetGeometry != null && combine)
                combineFacesState = new CombineFacesState(est, new List<ToolShape> { geometry, targetGeometry }, geometry,
                    intersectEdges ? geometry : null, null);
        }

        /// <summary>
        /// The combined shape once combined, else the drawn one.
        /// </summary>
        internal ToolShape NewGeometry => combineFacesState?.newShape ?? geometry;

        internal ISet<IC3DObject> NewShapes => new HashSet<IC3DObject> { NewGeometry };

        /// <summary>
        /// Where face oldIdx of g stands in the new geometry.
        /// </summary>
        internal int GetNewFaceIndex(ToolShape g, int oldIdx)
        {
            return combineFacesState != null ? combineFacesState.GetNewFaceIndex(g, oldIdx) : oldIdx;
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            reverseNormalsState.Do();
            if (facesToFlip.Count == 0)
                geometry.Refresh();
            geometry.IsClosedPolygon = true;
            combineFacesState?.Do();
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            combineFacesState?.Undo();
            geometry.IsClosedPolygon = wasClosed;
            reverseNormalsState.Undo();
            if (facesToFlip.Count == 0)
                geometry.Refresh();
            return this;
        }
    }
}
