using com.esri.math;
using Xunit;

namespace Tests.ComEsri
{
    public class IntersectionUtilitiesTests
    {
        [Fact]
        public void ASphereJustBeyondTheSegmentEndIsNotMet()
        {
            // The segment runs from x = 1.2 to 3.2; its line meets the unit sphere only at x = 1.
            var result = IntersectionUtilities.SegmentSphere3D(new Vector3Df(1.2f, 0f, 0f), new Vector3Df(3.2f, 0f, 0f), new Vector3Df(0f, 0f, 0f), 1f);
            Assert.Equal(IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING, result.type);
            Assert.Empty(result.intersecions);
        }
    }
}
