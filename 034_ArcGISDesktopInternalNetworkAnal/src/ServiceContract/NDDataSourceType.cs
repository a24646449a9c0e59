/*
 * Kinds of network data source, such as portal, geodatabase or file; Undefined is 0 and None is 1.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  internal enum NDDataSourceType
  {
    Undefined = 0,
    None = 1,
    AGOL = 2,
    Portal = 3,
    Geodatabase = 4,
    Enterprise  = 5,
    File = 6,
    Shapefile = 7,
    Other = 8
  }
}
