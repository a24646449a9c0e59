/*
 * Holds page width, height, unit scaling and the local and page extents as one plain value.
 */
using ArcGIS.Desktop.Internal.Mapping;

namespace ServiceContracts
{
  internal struct PresentationPageSize
  {
    public double PageWidth;
    public double PageHeight;
    public double UnitScaling;
    public WKSEnvelope LocalExtent;
    public WKSEnvelope PageExtent;
  }
}
