// Stand-in for the mapping runtime library's namespaces Esri.ArcGISRuntime.ArcGISServices and
// Esri.ArcGISRuntime.Geoprocessing (the library is not to be fetched). The sharing file that imports them
// (038's HostedMapServiceViewModel.cs) calls nothing in them; these empty classes only make the namespaces exist.
namespace Esri.ArcGISRuntime.ArcGISServices
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}

namespace Esri.ArcGISRuntime.Geoprocessing
{
  /// <summary>Makes the imported namespace exist; nothing calls it.</summary>
  public static class ImportedNamespace
  {
  }
}
