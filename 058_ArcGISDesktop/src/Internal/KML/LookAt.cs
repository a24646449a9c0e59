/*
 * A COM-visible struct of six doubles and an altitude mode. As a C# struct it lays out
 * sequentially, so its field order defines the unmanaged layout.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct LookAt
  {
    public double longitude;
    public double latitude;
    public double altitude;
    public double heading;
    public double tilt;
    public double range;
    public KMLAltitudeMode altitudeMode;
  }
}
