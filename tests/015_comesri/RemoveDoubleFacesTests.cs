using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.shape.algos;
using Xunit;

namespace Tests.ComEsri
{
    public class RemoveDoubleFacesTests
    {
        [Fact]
        public void EachDoubledFaceGoesOnceAndTheOthersStay()
        {
            // Faces 0 and 3 are the triangle A, faces 1 and 2 the triangle B: the second copies,
            // faces 3 and 2, go, and A and B stay in their order.
            float[] positions = { 0, 0, 0, 1, 0, 0, 0, 1, 0, 5, 0, 0, 6, 0, 0, 5, 1, 0 };
            var data = new C3DGeometryData(positions, null, new[] { 0, 1, 2, 3, 4, 5, 3, 4, 5, 0, 1, 2 }, null,
                new[] { 3, 3, 3, 3 }, null, null, null, false);

            IntList removed = RemoveDoubleFaces.RemoveFacesDouble(data, new IntList());

            Assert.Equal(new[] { 2, 3 }, removed.ToArray());
            Assert.Equal(new[] { 3, 3 }, data.Faces[0]);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, data.Indices[0]);
        }
    }
}
