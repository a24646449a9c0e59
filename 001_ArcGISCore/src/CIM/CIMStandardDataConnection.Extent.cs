using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  public partial class CIMStandardDataConnection
  {
    /// <summary>The extent of the connected data set, where a caller gives it (the fiducial editor sets the image's own).</summary>
    public Envelope Extent { get; set; }
  }
}
