/*
 * Holds a COM-visible point of four doubles, x, y, z and m, as public fields that callers read and
 * write directly.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.FullMotionVideo.ServiceContracts
{
  [ComVisible(true)]
  internal struct Coordinate
  {
    public double x;
    public double y;
    public double z; // in meters
    public double m;
  }
}
