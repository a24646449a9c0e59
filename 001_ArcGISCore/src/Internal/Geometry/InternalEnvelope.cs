/*
 * Holds an axis-aligned extent in X, Y, Z and M, where NaN marks a dimension as empty, and grows
 * it one value at a time. While a dimension is empty, each Merge method seeds both bounds from the
 * first value; after that it widens the min or the max. ToXYEnvelope passes the XY bounds to
 * EnvelopeBuilderEx without a spatial reference.
 */
using ArcGIS.Core.Geometry;
using ProGeometry = ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal.Geometry
{
  internal class InternalEnvelope
  {
    /// <summary>
    /// All bounds start as NaN, so a new instance is empty in every dimension until something is
    /// merged.
    /// </summary>
    internal double XMin { get; set; } = double.NaN;
    internal double XMax { get; set; } = double.NaN;
    internal double YMin { get; set; } = double.NaN;
    internal double YMax { get; set; } = double.NaN;
    internal double ZMin { get; set; } = double.NaN;
    internal double ZMax { get; set; } = double.NaN;
    internal double MMin { get; set; } = double.NaN;
    internal double MMax { get; set; } = double.NaN;

    public InternalEnvelope(double xMin, double yMin, double xMax, double yMax)
    {
      XMin = xMin;
      YMin = yMin;
      XMax = xMax;
      YMax = yMax;
    }

    public InternalEnvelope() { }

    public ProGeometry.Envelope ToXYEnvelope()
    {
      return EnvelopeBuilderEx.CreateEnvelope(XMin, YMin, XMax, YMax, (SpatialReference)null);
    }

    public bool IsXYEmpty
    {
      get
      {
        // XY counts as empty if any one of its four bounds is NaN, so a half-set extent is still
        // empty.
        return (double.IsNaN(XMin) ||
                double.IsNaN(XMax) ||
                double.IsNaN(YMin) ||
                double.IsNaN(YMax));
      }

      // Assigning either true or false empties XY by setting only XMin to NaN; the Z and M setters
      // work the same way.
      set
      {
        XMin = double.NaN;
      }
    }
    public bool IsZEmpty
    {
      get { return (double.IsNaN(ZMin) || double.IsNaN(ZMax)); }

      set
      {
        ZMin = double.NaN;
      }
    }

    public bool IsMEmpty
    {
      get { return (double.IsNaN(MMin) || double.IsNaN(MMax)); }
      set
      {
        MMin = double.NaN;
      }
    }

    public void MergeXY(double x, double y)
    {
      if (IsXYEmpty)
      {
        XMin = x;
        XMax = x;
        YMin = y;
        YMax = y;
      }
      else
      {
        // While min is at most max, a value can only lie below min or above max, so the else-if is
        // enough. Example: with min 2 and max 5, merging 7 keeps min and raises max to 7.
        if (XMin > x) XMin = x;
        else if (XMax < x) XMax = x;

        if (YMin > y) YMin = y;
        else if (YMax < y) YMax = y;
      }
    }


    public void MergeXY(Coordinate2D xyCoord)
    {
      MergeXY(xyCoord.X, xyCoord.Y);
    }

    public void MergeZ(double z)
    {
      if (IsZEmpty)
      {
        ZMin = z;
        ZMax = z;
      }
      else
      {
        if (ZMin > z) ZMin = z;
        else if (ZMax < z) ZMax = z;
      }
    }


    public void MergeM(double m)
    {
      if (IsMEmpty)
      {
        MMin = m;
        MMax = m;
      }
      else
      {
        if (MMin > m) MMin = m;
        else if (MMax < m) MMax = m;
      }
    }


  }
}
