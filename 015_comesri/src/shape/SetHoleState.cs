/*
 * Makes one face of a shape a hole in another face as an undoable operation. The constructor
 * snapshots the shape's hole array (Faces[2]) and computes the new one with the relation added.
 * DoInternal installs the new array and, on its first run for a textured shape, gives the hole
 * texture coordinates taken from the outer face; UndoInternal puts the snapshot back.
 */
using com.esri.lib3d ;
using com.esri.lib3d.buffers ;
using com.esri.math ;
using com.esri.util ;
using System.Collections.Generic ;
using System.Linq;


using ICollection = System.Collections.ICollection ;
using ISet = System.Collections.Generic.ISet<object>;
using IIterator = System.Collections.Generic.IEnumerator<object>;

namespace com.esri.shape
{
    internal sealed class SetHoleState : AbstractShapeOperationState
    {
        internal int[] oldHoleData;
        internal int[] newHoleData;
        internal ToolShape geometry;
        internal C3DBufferGeometry.Face outerFace;
        internal C3DBufferGeometry.Face holeFace;

        internal SetHoleState(ToolShape geometry, int outerFace, int holeFace, bool fillHole)
        {
            this.geometry = geometry;
            this.outerFace = geometry.GetFace(outerFace);
            this.holeFace = geometry.GetFace(holeFace);
            geometry.CreateHoleArray();
            // A missing hole array gives a null snapshot, which undo restores as null.
            oldHoleData = geometry.Faces.Length >= 3 && geometry.Faces[2] != null ? ArrayUtilities.CopyOf(geometry.Faces[2], geometry.Faces[2].Length) : null;
            // The helper starts from the existing relations, so earlier holes are kept.
            var helper = new C3DGeometryContainerUtils.HoleHelper(oldHoleData);
            helper.SetHoleRelation(outerFace, holeFace, fillHole);
            newHoleData = helper.CreateArray();
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            // The face references are cleared after this block, so the texture work happens only
            // on the first run and a redo only swaps the hole array.
            if (outerFace != null)
            {
                float[][] va = geometry.VertexAttr;
                int[][] indicesArray = geometry.Indices;
                C3DMaterial[] mats = geometry.Materials;
                if (va.Length > 1)
                {
                    float[] texcoords = va[1];
                    int[] textureIndices = indicesArray[1];
                    int vc = holeFace.VertexCount;
                    // New texture pairs go after the existing ones: with 10 floats (5 pairs) and a
                    // 3-vertex hole, the array grows to 16 and the hole's corners get texture
                    // indices 5, 6 and 7.
                    int oldIdx = texcoords.Length;
                    texcoords = ArrayUtilities.CopyOf(texcoords, texcoords.Length + vc * 2);
                    for (int j = 0; j < vc; j++)
                    {
                        textureIndices[holeFace.FirstEdgeIndex + j] = oldIdx / 2;
                        C3DBufferGeometry.Vertex vertex = holeFace.GetVertex(j);
                        // Each hole corner's texture coordinate is interpolated from the outer
                        // face at the corner's position, so the texture continues across the hole.
                        Vector3Df x = outerFace.InterpolateTexcoord(vertex.Position);
                        texcoords[oldIdx++] = x.c[0];
                        texcoords[oldIdx++] = x.c[1];
                    }
                    va[1] = texcoords;
                    // Copies the outer face's material into the material slot the hole face uses,
                    // which changes every face that shares that slot.
                    mats[geometry.MaterialIndex(holeFace.Index)] = mats[geometry.MaterialIndex(outerFace.Index)];
                }
                outerFace = null;
                holeFace = null;
            }
            // A copy is installed so the shape never holds the state's own array, and the same
            // data can be installed again on redo.
            geometry.Faces[2] = ArrayUtilities.CopyOf(newHoleData, newHoleData.Length);
            geometry.Refresh();
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            // Only the hole array is restored; the texture and material edits made by the first
            // DoInternal remain.
            geometry.Faces[2] = oldHoleData != null ? ArrayUtilities.CopyOf(oldHoleData, oldHoleData.Length) : null;
            geometry.Refresh();
            return this;
        }
    }
}
