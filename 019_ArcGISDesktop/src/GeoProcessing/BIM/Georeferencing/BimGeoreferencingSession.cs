/*
 * Adds no members of its own; the constructor hands the layer and map view straight to
 * BimCadSessionBase.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.BIM.Georeferencing
{
  internal class BimGeoreferencingSession:BimCadSessionBase
  {
    internal BimGeoreferencingSession(Layer lyr, MapViewInternal mapView) : base(lyr, mapView)
    {
    }
  }
}
