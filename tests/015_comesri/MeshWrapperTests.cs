/*
 * Builds geometry with a four-corner face and a three-corner face, each with its own material, and
 * checks that MeshWrapper splits it into three triangles, maps each triangle to its face's
 * material index, and leaves the caller's material start array as it was.
 */
using com.esri.lib3d.buffers;
using com.esri.prt;
using Xunit;

namespace Tests.ComEsri
{
    public class MeshWrapperTests
    {
        [Fact]
        public void TriangulatingKeepsEachTriangleWithTheMaterialOfItsFace()
        {
            // A square (two triangles) with material 1, then a triangle with material 2; no
            // texture coordinates.
            float[] positions = { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0, 2, 0, 0, 3, 0, 0, 2, 1, 0 };
            // Material 0 starts at face 0 and material 1 at face 1.
            int[] starts = { 0, 1 };
            var data = new C3DGeometryData(positions, null, new[] { 0, 1, 2, 3, 4, 5, 6 }, null, new[] { 4, 3 }, null,
                starts, new[] { new C3DMaterial(1), new C3DMaterial(2) }, false);

            var mesh = new MeshWrapper(data, true);

            // The square splits into two triangles of three indices each, and the triangle stays
            // as it is.
            Assert.Equal(new[] { 3, 3, 3 }, mesh.Counts);
            Assert.Equal(new[] { 0, 0, 1 }, mesh.FaceToMaterialIdx);
            // The start array is checked after construction, to show the wrapper did not rewrite
            // the caller's array.
            Assert.Equal(new[] { 0, 1 }, starts);
        }
    }
}
