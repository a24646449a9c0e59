/*
 * Converts between separate XY and Z arrays and the interleaved XYZ triples that
 * ToolSupport.TransformCoords works on, for a shape buffer tied to a feature id. Each method packs
 * its input into a temporary double array, calls TransformCoords with a direction flag, and
 * unpacks the result.
 */
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Editing.PushPull;

internal sealed class MultipatchInterop : com.esri.tool.ShapeBufferWrapper
{
  private readonly ToolSupport _support;

  internal MultipatchInterop(long featureId, ToolSupport support, byte[] buffer,
    bool triangulate) : base(featureId, buffer) =>
    (_support, Triangulate) = (support, triangulate);

  internal MultipatchInterop(long featureId, ToolSupport support,
    bool triangulate) : base(featureId) =>
    (_support, Triangulate) = (support, triangulate);


  internal override float[] Transform(double[] coords, double[] z)
  {
    EditUtil.Assert(coords.Length % 2 == 0);
    var n = coords.Length / 2;
    EditUtil.Assert(n == z.Length);
    // Example: coords [1,2,3,4] and z [5,6] give n=2 and tmp [1,2,5,3,4,6]; the flag passed is
    // true and the result narrows to float.
    var tmp = new double[n * 3];

    for (var j = 0; j < n; j++)
    {
      tmp[j * 3] = coords[j * 2];
      tmp[j * 3 + 1] = coords[j * 2 + 1];
      tmp[j * 3 + 2] = z[j];
    }

    _support.TransformCoords(tmp, true);
    return tmp.Select(x => (float)x).ToArray();
  }

  internal override void Transform(float[] locals, double[] coords, double[] z)
  {
    EditUtil.Assert(locals.Length % 3 == 0);
    var n = locals.Length / 3;
    EditUtil.Assert(coords.Length == 2 * n);
    EditUtil.Assert(z.Length == n);

    var tmp = locals.Select(x => (double)x).ToArray();
    _support.TransformCoords(tmp, false);

    for (var j = 0; j < n; j++)
    {
      coords[j * 2] = tmp[j * 3];
      coords[j * 2 + 1] = tmp[j * 3 + 1];
      z[j] = tmp[j * 3 + 2];
    }
  }

  protected override void TransformXYZ(Span<double> xys, Span<double> zs)
  {
    // Packs each point as (x, z, -y) before the call with a false flag, e.g. x=1, y=2, z=3 gives
    // (1,3,-2); results are copied back in the order TransformCoords leaves them.
    var tmp = new double[zs.Length * 3];
    for (var j = 0; j < zs.Length; j++)
    {
      tmp[j * 3] = xys[j * 2];
      tmp[j * 3 + 1] = zs[j];
      tmp[j * 3 + 2] = -xys[j * 2 + 1];
    }

    _support.TransformCoords(tmp, false);
    for (var j = 0; j < zs.Length; j++)
    {
      xys[j * 2] = tmp[j * 3];
      xys[j * 2 + 1] = tmp[j * 3 + 1];
      zs[j] = tmp[j * 3 + 2];
    }
  }
}
