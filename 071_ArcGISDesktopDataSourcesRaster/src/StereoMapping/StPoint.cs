/*
 * A mutable X/Y/Z point that uses NaN to mark an unset coordinate and converts to and from
 * WKSPoint and WKSPointZ. A 2D source leaves Z as NaN, so IsValid(true) fails for it while
 * IsValid(false) passes.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  internal class StPoint
  {
    #region Properties

    public double X { get; set; }

    public double Y { get; set; }

    public double Z { get; set; }

    #endregion

    #region Construction

    public StPoint()
    {
      X = Y = Z = Double.NaN;
    }

    public StPoint(WKSPoint p)
    {
      X = p.X;
      Y = p.Y;
      Z = Double.NaN;
    }

    public StPoint(WKSPointZ p)
    {
      X = p.X;
      Y = p.Y;
      Z = p.Z;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Drops Z.
    /// </summary>
    public WKSPoint AsWksPoint()
    {
      return new WKSPoint { X = X, Y = Y };
    }

    public WKSPointZ AsWksPointZ()
    {
      return new WKSPointZ { X = X, Y = Y, Z = Z };
    }

    public bool IsValid(bool as3D)
    {
      bool valid = !Double.IsNaN(X) && !Double.IsNaN(Y);

      if (valid && as3D)
        valid &= !Double.IsNaN(Z);

      return valid;
    }

    #endregion
  }
}
