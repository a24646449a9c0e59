/*
 * Adds nothing to BimCadSessionBase; all behavior is inherited, and the constructor only forwards
 * the layer and map view.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.CAD.Georeferencing
{
  internal class CadGeoreferencingSession:BimCadSessionBase
  {
    internal CadGeoreferencingSession(Layer lyr, MapViewInternal mapView) : base(lyr, mapView)
    {
    }
  }
}
