/*
 * Service kinds numbered 0 to 6, carried in CreateLayerArgs.serviceConnectionTypeToCreate.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  public enum AddDataServiceType
  {
    WMS,
    KML,
    VectorTile,
    ArcGISServiceSupportsCustomParameters,
    ArcGISServiceNoCustomParameters,
    Tiles3D,
    None,
  }
}
