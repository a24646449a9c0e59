namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// This class allows Envelope objects to track range information for the X, Y, Z and M axes.
  /// </summary>
  class InternalEnvelope
  {
    #region public methods
    /// <summary>
    /// Expand the envelope to include the (x, y) point.
    /// Uses the first pair to determine a bounding box. After that, subsequent
    /// points may cause the box to be expanded, if the point lies outside it.
    /// </summary>
    /// <param name="x">The X coordinate of the new point</param>
    /// <param name="y">The Y coordinate of the new point</param>
    public void MergeXY(double x, double y)
    {
      // The first point seeds all four bounds. The envelope counts as empty while any of the four
      // is NaN.
      if (IsXYEmpty)
      {
        XMin = x;
        XMax = x;
        YMin = y;
        YMax = y;
      }
      else
      {
        // else-if is enough because min <= max after seeding, so a value cannot be both below min
        // and above max. A NaN value fails both tests and changes nothing.
        if (XMin > x)
          XMin = x;
        else if (XMax < x)
          XMax = x;
        if (YMin > y)
          YMin = y;
        else if (YMax < y)
          YMax = y;
      }
    }

    /// <summary>
    /// Expand the envelope to include the (x, y) point.
    /// Uses the first pair to determine a bounding box. After that, subsequent
    /// points may cause the box to be expanded, if the point lies outside it.
    /// </summary>
    /// <param name="xyCoord">(x, y) point stored in XY</param>
    public void MergeXY(ArcGIS.Core.Geometry.Coordinate2D xyCoord)
    {
      MergeXY(xyCoord.X, xyCoord.Y);
    }

    /// <summary>
    /// Expand the envelope to include the z value.
    /// Uses the first pair to determine a bounding box. After that, subsequent
    /// points may cause the box to be expanded, if the point lies outside it.
    /// </summary>
    /// <param name="z">The z value of the new point</param>
    public void MergeZ(double z)
    {
      // Same seeding rule as MergeXY, applied to the Z range only.
      if (IsZEmpty)
      {
        ZMin = z;
        ZMax = z;
      }
      else
      {
        if (ZMin > z)
          ZMin = z;
        else if (ZMax < z)
          ZMax = z;
      }
    }

    /// <summary>
    /// Expand the envelope to include a new value of m.
    /// Uses the first pair to determine a bounding box. After that, subsequent
    /// points may cause the box to be expanded, if the point lies outside it.
    /// </summary>
    /// <param name="m">The m value of the new point</param>
    public void MergeM(double m)
    {
      // Same seeding rule as MergeXY, applied to the M range only.
      if (IsMEmpty)
      {
        MMin = m;
        MMax = m;
      }
      else
      {
        if (MMin > m)
          MMin = m;
        else if (MMax < m)
          MMax = m;
      }
    }

    #endregion
    #region properties
    /// <summary>
    /// Empty if the XMin value is NaN
    /// </summary>
    internal double XMin { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the XMax value is NaN
    /// </summary>
    internal double XMax { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the YMin value is NaN
    /// </summary>
    internal double YMin { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the YMax value is NaN
    /// </summary>
    internal double YMax { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the Z Min value is NaN
    /// </summary>
    internal double ZMin { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the Z Max value is NaN
    /// </summary>
    internal double ZMax { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the M Min value is NaN
    /// </summary>
    internal double MMin { get; set; } = double.NaN;
    /// <summary>
    /// Empty if the M Max value is NaN
    /// </summary>
    internal double MMax { get; set; } = double.NaN;

    /// <summary>
    /// Is the X and Y is Empty?
    /// </summary>
    public bool IsXYEmpty
    {
      get
      {
        // A single NaN bound makes the XY range empty.
        if (double.IsNaN(XMin) || double.IsNaN(XMax) ||
          double.IsNaN(YMin) || double.IsNaN(YMax))
          return true;
        return false;
      }
      // The assigned value is ignored: setting true or false both empty the range. Only XMin is
      // cleared, and the next merge reseeds all four bounds.
      set
      {
        // Only used to set to empty. Checking the XY because all GeometryBags should have XY
        XMin = double.NaN;
      }
    }

    /// <summary>
    /// Is the Z is Empty?
    /// </summary>
    public bool IsZEmpty
    {
      get
      {
        if (double.IsNaN(ZMin) || double.IsNaN(ZMax))
          return true;
        return false;
      }
      // The assigned value is ignored. Clearing ZMin alone is enough because the next MergeZ
      // reseeds both Z bounds.
      set
      {
        // Only used to set to empty.
        ZMin = double.NaN;
      }
    }

    /// <summary>
    /// Is the M is Empty?
    /// </summary>
    public bool IsMEmpty
    {
      get
      {
        if (double.IsNaN(MMin) || double.IsNaN(MMax))
          return true;
        return false;
      }
      set
      {
        // Only used to set to empty.
        MMin = double.NaN;
      }
    }
    #endregion
  }
}
