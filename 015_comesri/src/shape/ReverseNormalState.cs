/*
 * Flips the winding order of polygons, for whole shapes or for single selected faces, as an
 * undoable operation. The constructor does all the work: it snapshots each affected shape, copies
 * its geometry and texture index arrays, and permutes each chosen face's slice of those copies.
 * DoInternal installs the permuted copies into the shapes and refreshes them, and UndoInternal
 * restores the snapshots.
 */
using com.esri.collections ;
using com.esri.lib3d ;
using com.esri.lib3d.buffers ;
using com.esri.tool ;
using com.esri.util ;
using System.Collections.Generic ;


using ICollection = System.Collections.ICollection ;
using ISet = System.Collections.Generic.ISet<object>;
using IIterator = System.Collections.Generic.IEnumerator<object>;

namespace com.esri.shape
{
    internal sealed class ReverseNormalState : AbstractShapeOperationState
    {
        internal IdentityHashMap<ToolShape, C3DGeometryData> oldData = new IdentityHashMap<ToolShape, C3DGeometryData>();
        /// <summary>
        /// Working copies of index slot 0 (geometry) and slot 1 (texture, textured shapes only),
        /// permuted in the constructor and installed by DoInternal.
        /// </summary>
        internal IdentityHashMap<ToolShape, int[]> newIndices = new IdentityHashMap<ToolShape, int[]>();
        internal IdentityHashMap<ToolShape, int[]> newIndicesTex = new IdentityHashMap<ToolShape, int[]>();

        internal ReverseNormalState(ICollection<ISelectable> objects)
        {
            // Holds whole shapes and individual faces together; it is identity-based, so selecting
            // the same face twice reverses it once.
            var reversedShapes = new IdentityHashSet<IC3DObject>();
            foreach (ISelectable obj in objects)
            {
                var shape = obj as ToolShape;
                if (shape != null)
                {
                    AddIndices(shape);
                    reversedShapes.Add(shape);
                }
                else
                {
                    var face = obj as C3DBufferGeometry.Face;
                    if (face != null)
                    {
                        // A face's reversal edits its container's index copy, so several faces of
                        // one shape share one copy.
                        AddIndices((ToolShape)face.Container);
                        reversedShapes.Add(face);
                    }
                }
            }

            foreach (IC3DObject shape in reversedShapes)
            {
                if (shape is ToolShape)
                {
                    var ci = (ToolShape)shape;
                    int[] geometryIndices = newIndices.GetValueOrNull(ci);
                    int[] textureIndices = ci.HasTextures ? newIndicesTex.GetValueOrNull(ci) : null;
                    int[] faces = ci.Faces[0];
                    int fi = 0;
                    // Faces[0] lists each polygon's vertex count and the slices follow one
                    // another: counts [3, 4] give ranges 0 to 3 and 3 to 7.
                    for (int i = 0; i < faces.Length; i++)
                    {
                        int j = fi + faces[i];
                        // Reversing all but the first index and then rotating the slice by one
                        // flips the polygon's orientation; texture indices get the same
                        // permutation so they stay paired with their corners.
                        ArrayUtilities.ReverseArrayRange(geometryIndices, fi + 1, j);
                        ArrayUtilities.RotateArrayRange(geometryIndices, fi, j, -1);
                        if (textureIndices != null)
                        {
                            ArrayUtilities.ReverseArrayRange(textureIndices, fi + 1, j);
                            ArrayUtilities.RotateArrayRange(textureIndices, fi, j, -1);
                        }
                        fi = j;
                    }
                }
                else
                {
                    var face = shape as C3DBufferGeometry.Face;
                    // Skipped when the whole container was also selected, since its faces were
                    // already reversed above and a second pass would undo the flip.
                    if (face != null && !reversedShapes.Contains((ToolShape)face.Container))
                    {
                        var ci = (ToolShape)face.Container;
                        int[] geometryIndices = newIndices.GetValueOrNull(ci);
                        int[] textureIndices = ci.HasTextures ? newIndicesTex.GetValueOrNull(ci) : null;
                        int[] faces = ci.Faces[0];
                        // FirstEdgeIndex is where this face's slice starts in the index array; the
                        // slice length is the face's vertex count.
                        int fi = face.FirstEdgeIndex;
                        int j = fi + faces[face.Index];
                        ArrayUtilities.ReverseArrayRange(geometryIndices, fi + 1, j);
                        ArrayUtilities.RotateArrayRange(geometryIndices, fi, j, -1);
                        if (textureIndices != null)
                        {
                            ArrayUtilities.ReverseArrayRange(textureIndices, fi + 1, j);
                            ArrayUtilities.RotateArrayRange(textureIndices, fi, j, -1);
                        }
                    }
                }
            }
        }

        private void AddIndices(ToolShape shape)
        {
            // Only the first call per shape snapshots and copies, so later faces of the same shape
            // keep working on the same copy.
            if (!newIndices.ContainsKey(shape))
            {
                // Deep copy so the snapshot is unaffected by the index edits that follow.
                C3DGeometryData sd = new C3DGeometryData(shape, true);
                oldData[shape] = sd;
                int[][] indices = shape.Indices;
                int[] geometryIndices = indices[0];
                newIndices[shape] = ArrayUtilities.CopyOf(geometryIndices, geometryIndices.Length);
                if (shape.HasTextures)
                {
                    int[] textureIndices = indices[1];
                    newIndicesTex[shape] = ArrayUtilities.CopyOf(textureIndices, textureIndices.Length);
                }
            }
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            // Assigns the working arrays themselves into the shape's index slots, then refreshes
            // the shape.
            foreach (KeyValuePair<ToolShape, int[]> entry in newIndices)
            {
                ToolShape shape = entry.Key;
                int[] indices = entry.Value;
                if (!shape.HasTextures)
                {
                    shape.Indices[0] = indices;
                }
                else
                {
                    shape.Indices[0] = indices;
                    shape.Indices[1] = newIndicesTex.GetValueOrNull(shape);
                }
                shape.Refresh();
            }
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            foreach (KeyValuePair<ToolShape, C3DGeometryData> entry in oldData)
            {
                ToolShape shape = entry.Key;
                C3DGeometryData v = entry.Value;
                // Restores with deep copying, so the snapshot stays intact for another undo after
                // a redo.
                shape.Set(v, true);
            }
            return this;
        }
    }
}
