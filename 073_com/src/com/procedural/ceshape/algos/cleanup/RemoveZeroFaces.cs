/*
 * Flags faces whose polygon area falls below a tolerance. Unless told to keep them, it also
 * removes those faces from the container and drops positions no longer referenced. The indices of
 * the flagged faces are returned in ascending order either way.
 */
namespace com.procedural.ceshape.algos.cleanup
{
using Modifiers	= IKVM.Attributes.Modifiers;

using LineNumberTableAttribute	= IKVM.Attributes.LineNumberTableAttribute;
using SourceFileAttribute	= IKVM.Attributes.SourceFileAttribute;

using ArrayList	= global::java.util.ArrayList;
using Collections	= global::java.util.Collections;
using IC3DGeometryContainer	= org.renleza.lib3d2.buffers.IC3DGeometryContainer;
using IC3DGeometryContainerUtils	= org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils;
using IC3DVertexAttr	= org.renleza.lib3d2.buffers.IC3DVertexAttr;
using IntList	= com.esri.collections.IntList;
using GeometryUtilities	= org.renleza.math.GeometryUtilities;
using Utilities3D	= org.renleza.math.Utilities3D;
using Vector3Df	= org.renleza.math.Vector3Df;
using MethodImplAttribute = global::System.Runtime.CompilerServices.MethodImplAttribute;
using MethodImplOptions = global::System.Runtime.CompilerServices.MethodImplOptions;

[SourceFile("RemoveZeroFaces.java")]
internal sealed class RemoveZeroFaces : java.lang.Object
{
    [MethodImpl(MethodImplOptions.NoInlining), LineNumberTable(new byte[] {159, 138, 161, 67, 135, 135, 106, 107, 139, 104, 100, 132, 102, 141, 139, 103, 103, 51, 201, 137, 103, 233, 52, 236, 80, 105, 169, 108, 47, 201, 190})]
    public static IntList removeFacesZero(IC3DGeometryContainer c, float tol, bool keepEmptyFacesAndVertices)
    {
        IntList zeroFaces = new IntList();
        ArrayList vs = new ArrayList();
        float[] vData = c.getVertexAttr()[0];
        int[] indices = c.getIndices()[0];
        int[] faces = c.getFaces()[0];
        float area = 0F;
        int vIdx = 0;
        int absId = 0;
        int ne = faces.Length;
        int idx = 0;
        // faces holds each face's corner count, and absId adds them up as the end offset of the
        // current face in the flat index array. vIdx walks up to that offset to gather the face's
        // corners. For example, counts [3, 4] give index ranges 0–2 and then 3–6.
        while (idx < ne)
        {
            absId += faces[idx];
            vs.clear();
            while (vIdx < absId)
            {
                vs.add(IC3DGeometryContainerUtils.getVertexPosition(indices[vIdx], vData));
                vIdx++;
            }
            area = GeometryUtilities.areaPolygon3D(vs);
            // Any face with an area below tol is recorded.
            if (area < tol)
            {
                zeroFaces.add(idx);
            }
            idx++;
        }
        int N = zeroFaces.size();
        if (!keepEmptyFacesAndVertices && N > 0)
        {
            // Faces are removed from the highest recorded index down, so a shift of later faces
            // caused by one removal cannot affect indices still waiting to be removed.
            int i = N - 1;
            while (i >= 0)
            {
                IC3DGeometryContainerUtils.removeFace(zeroFaces.get(i), c);
                i += -1;
            }
            // Runs only after removals; when faces are kept, the container is not modified at all.
            c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(c.getVertexAttr()[0], c.getIndices()[0]);
        }
        return zeroFaces;
    }

    [LineNumberTable(15)]
    [MethodImpl(MethodImplOptions.NoInlining)]
    private RemoveZeroFaces()
    {
    }
}

}
