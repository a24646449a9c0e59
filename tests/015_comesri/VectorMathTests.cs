/*
 * Checks that a C3DBoundingBox grows from single points and from a flat float array, and that its
 * overlap test holds only when the boxes share space.
 */
using com.esri.lib3d;
using com.esri.math;
using Xunit;

namespace Tests.ComEsri
{
    public class VectorMathTests
    {
        [Fact]
        public void BoxesOfPointsMeetOnlyWhereTheyOverlap()
        {
            var a = new C3DBoundingBox();
            a.Add(new Vector3Df(0f, 0f, 0f));
            // The NaN z is left out of the box: the z range still runs from 0 to 2, set by the
            // other two points.
            a.Add(new Vector3Df(2f, 1f, float.NaN));
            a.Add(new Vector3Df(1f, 3f, 2f));
            Assert.Equal(new Vector3Df(0f, 0f, 0f), a.GetMin(new Vector3Df()));
            Assert.Equal(new Vector3Df(2f, 3f, 2f), a.GetMax(new Vector3Df()));

            var near = new C3DBoundingBox();
            // The flat array is read as two points, (1.5,2.5,1) and (5,5,5), which overlap a's box
            // from 0 to 2 in x, 0 to 3 in y and 0 to 2 in z.
            near.Add(new[] { 1.5f, 2.5f, 1f, 5f, 5f, 5f });
            var far = new C3DBoundingBox();
            // This box spans (10,0,0) to (11,11,11), and its x range starts beyond a's highest x
            // of 2.
            far.Add(Vector3Df.C_X.Mul(10f));
            far.Add(Vector3Df.C_ONE.Mul(11f));
            Assert.True(a.Intersects(near));
            Assert.False(a.Intersects(far));
        }
    }
}
