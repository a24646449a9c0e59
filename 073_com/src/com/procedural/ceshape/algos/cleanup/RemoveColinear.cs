/*
 * Simplifies a polygon mesh by dropping vertices that lie on a nearly straight line between their
 * two neighbours. removeColinearPoints builds one EdgeDataStructure from the container and tests
 * each vertex that has exactly two edges against the angle tolerance. When UVs must be kept, it
 * also asks uvsAreLinearInterpolation whether every texture layer would look the same without the
 * vertex. A qualifying vertex is cut out of each face on its first edge, or that face is emptied
 * if it has fewer than four corners. Unreferenced positions and emptied faces are purged only
 * after the whole pass.
 */
namespace com.procedural.ceshape.algos.cleanup
{

using Modifiers = IKVM.Attributes.Modifiers;

using LineNumberTableAttribute = IKVM.Attributes.LineNumberTableAttribute;

using SourceFileAttribute = IKVM.Attributes.SourceFileAttribute;

using MethodImplAttribute = global::System.Runtime.CompilerServices.MethodImplAttribute;
using MethodImplOptions = global::System.Runtime.CompilerServices.MethodImplOptions;

using IC3DGeometryContainer = org.renleza.lib3d2.buffers.IC3DGeometryContainer;

using IC3DGeometryContainerUtils = org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils;

using IC3DVertexAttr = org.renleza.lib3d2.buffers.IC3DVertexAttr;

using IntList = com.esri.collections.IntList;

using GeometryUtilities = org.renleza.math.GeometryUtilities;

using Utilities3D = org.renleza.math.Utilities3D;

using Vector2Df = org.renleza.math.Vector2Df;

using Vector3Df = org.renleza.math.Vector3Df;


/// <summary>
/// removeColinearPoints method
/// </summary>
[SourceFile("RemoveColinear.java")]
internal sealed class RemoveColinear : java.lang.Object
{
    /// <summary>
    /// Largest UV-space distance between a corner's texture coordinate and the value interpolated
    /// from its neighbours for which the corner still counts as removable.
    /// </summary>
    private static float UVTOL = 0.001F;

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {
        159, 127, 161, 69, 99, 131, 136, 150, 105, 138, 107, 107, 132, 100, 137, 141, 
        204, 107, 166, 123, 166, 123, 123, 140, 113, 145, 108, 170, 146, 135, 132, 159, 
        7, 105, 163, 146, 146, 100, 131, 134, 101, 198, 159, 7, 137, 105, 165, 171, 
        101, 100, 137, 227, 159, 190, 236, 160, 70, 133, 152, 100, 169
    })]
    public static IntList removeColinearPoints(IC3DGeometryContainer c, float angleTol, bool keepUVs, bool protectBoundary)
    {
        // The edge structure and numVerts are computed once here and never rebuilt inside the
        // loop, so later vertices are judged by adjacency taken before any edit.
        int removedCount = 0;
        bool hasEmptyFaces = false;
        IntList removedFaces = new IntList();
        // A vertex passes only if its two edges are within angleTol degrees of straight; with
        // angleTol 5, minAngle = π − 0.0873 ≈ 3.054 rad, so only angles of about 175° or more
        // pass.
        float minAngle = (float)(3.141592653589793 - java.lang.Math.toRadians((double)angleTol));
        EdgeDataStructure edges = new EdgeDataStructure(c);
        int numVerts = edges.getNumVerts();
        int[] faces = c.getFaces()[0];
        float[] positions = c.getVertexAttr()[0];
        // Start offset of each face in the flat index array, filled only when UVs are checked.
        int[] firstIndices = null;
        if (keepUVs)
        {
            firstIndices = IC3DGeometryContainerUtils.getFirstEdgeIndices(c);
        }
        for (int vertex = 0; vertex < numVerts; vertex++)
        {
            IntList adjacentEdges = edges.getEdgesAdjacentToVertex(vertex);
            // Only vertices joining exactly two edges lie inside a simple chain; ends and branch
            // points are skipped.
            if (adjacentEdges.size() != 2)
            {
                continue;
            }
            // Only the first edge is tested; at most one adjacent face marks it as a boundary
            // edge.
            if (protectBoundary && edges.getFacesAdjacentToEdge(adjacentEdges.get(0)).size() <= 1)
            {
                continue;
            }
            Vector3Df previous = IC3DGeometryContainerUtils.getVertexPosition(edges.getOtherEndOfEdge(adjacentEdges.get(0), vertex), positions);
            Vector3Df next = IC3DGeometryContainerUtils.getVertexPosition(edges.getOtherEndOfEdge(adjacentEdges.get(1), vertex), positions);
            Vector3Df center = IC3DGeometryContainerUtils.getVertexPosition(vertex, positions);
            // Both directions point away from the centre, so three points on a straight line give
            // an angle of π, not 0.
            Vector3Df toPrevious = previous.sub(center).normalized();
            Vector3Df toNext = next.sub(center).normalized();
            float angle = GeometryUtilities.angleBetweenUnitVector3s(toPrevious, toNext);
            if (angle < minAngle)
            {
                continue;
            }
            // Only the faces of the first edge are checked and edited.
            IntList adjacentFaces = edges.getFacesAdjacentToEdge(adjacentEdges.get(0));
            if (keepUVs)
            {
                bool linear = true;
                java.util.Iterator faceIterator = adjacentFaces.iterator();
                while (faceIterator.hasNext())
                {
                    int face = ((java.lang.Integer)faceIterator.next()).intValue();
                    // Faces with fewer than three corners are not checked.
                    if (faces[face] < 3)
                    {
                        continue;
                    }
                    int sideIdx = IC3DGeometryContainerUtils.findVertexIndex(face, vertex, firstIndices[face], c);
                    if (!uvsAreLinearInterpolation(c, face, firstIndices[face], sideIdx))
                    {
                        linear = false;
                        break;
                    }
                }
                if (!linear)
                {
                    continue;
                }
            }
            java.util.Iterator removeIterator = adjacentFaces.iterator();
            while (removeIterator.hasNext())
            {
                int face = ((java.lang.Integer)removeIterator.next()).intValue();
                // Removing a corner from a face with fewer than four corners would leave at most
                // two, so the face is emptied and purged after the loop.
                if (faces[face] < 4)
                {
                    IC3DGeometryContainerUtils.makeFaceEmpty(face, c);
                    hasEmptyFaces = true;
                }
                else
                {
                    IC3DGeometryContainerUtils.removeIndexFromFaceAbsVId(face, vertex, c);
                }
                // Counts face edits, not vertices; any nonzero count triggers the vertex purge.
                removedCount++;
                if (keepUVs)
                {
                    // Removing an index can shift where later faces start, so the offsets are
                    // recomputed before the next UV check.
                    firstIndices = IC3DGeometryContainerUtils.getFirstEdgeIndices(c);
                }
            }
        }
        if (removedCount > 0)
        {
            // Positions no longer referenced by index layer 0 are dropped, and the result replaces
            // attribute layer 0.
            c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(positions, c.getIndices()[0]);
        }
        if (hasEmptyFaces)
        {
            // removedFaces is handed to removeEmptyFaces and then returned; when no face was
            // emptied it is returned as created.
            IC3DGeometryContainerUtils.removeEmptyFaces(c, removedFaces);
        }
        return removedFaces;
    }

    /// <summary>
    /// Checks, for each texture layer, whether the UV at corner sideIdx equals the
    /// distance-weighted blend of the UVs at the previous and next corners. Layers whose data or
    /// index array is null are skipped, so a face without UVs passes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {
        159, 137, 66, 140, 131, 114, 144, 139, 107, 139, 112, 112, 144, 113, 145, 140, 
        126, 166, 127, 3, 127, 3, 191, 3, 159, 13, 108, 159, 26, 227, 48, 236, 83
    })]
    private static bool uvsAreLinearInterpolation(IC3DGeometryContainer c, int faceIdx, int startIndex, int sideIdx)
    {
        int faceSize = c.getFaces()[0][faceIdx];
        // Cyclic neighbours: in a quad with sideIdx 0, leftOfSide is 3 and rightOfSide is 1;
        // adding faceSize before subtracting keeps the remainder non-negative.
        int leftOfSide = (sideIdx + faceSize - 1) % faceSize;
        int rightOfSide = (sideIdx + 1) % faceSize;
        // Attribute layer 0 holds positions; each remaining layer k is read with index layer k as
        // a texture layer.
        int n = c.getVertexAttr().Length - 1;
        int[] indices = c.getIndices()[0];
        float[] data = c.getVertexAttr()[0];
        Vector3Df sidePosition = IC3DGeometryContainerUtils.getVertexPosition(indices[startIndex + sideIdx], data);
        Vector3Df rightPosition = IC3DGeometryContainerUtils.getVertexPosition(indices[startIndex + rightOfSide], data);
        Vector3Df leftPosition = IC3DGeometryContainerUtils.getVertexPosition(indices[startIndex + leftOfSide], data);
        float rawLeftSideLen = sidePosition.sub(leftPosition).length();
        float rawRightSideLen = rightPosition.sub(sidePosition).length();
        for (int layer = 0; layer < n; layer++)
        {
            float[] uvData = c.getVertexAttr()[1 + layer];
            if (uvData == null)
            {
                continue;
            }
            int[] uvIndices = c.getIndices()[1 + layer];
            if (uvIndices == null)
            {
                continue;
            }
            Vector2Df leftUV = IC3DGeometryContainerUtils.getTextureCoordinates(uvIndices[startIndex + leftOfSide], uvData);
            Vector2Df rightUV = IC3DGeometryContainerUtils.getTextureCoordinates(uvIndices[startIndex + rightOfSide], uvData);
            Vector2Df sideUV = IC3DGeometryContainerUtils.getTextureCoordinates(uvIndices[startIndex + sideIdx], uvData);
            // Each end is weighted by the length on the far side: with left length 1 and right
            // length 3, the result is (3·leftUV + 1·rightUV)/4, a quarter of the way from left to
            // right, matching the corner's place on the line.
            Vector2Df interpolated = leftUV.mul(rawRightSideLen).add(rightUV.mul(rawLeftSideLen)).mul(1f / (rawLeftSideLen + rawRightSideLen));
            Vector2Df diff = sideUV.sub(interpolated);
            // A single layer off by UVTOL or more vetoes the removal.
            if (java.lang.Math.sqrt(diff.c[0] * diff.c[0] + diff.c[1] * diff.c[1]) >= UVTOL)
            {
                return false;
            }
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 139, 66, 105})]
    private RemoveColinear()
    {
    }
}

}
