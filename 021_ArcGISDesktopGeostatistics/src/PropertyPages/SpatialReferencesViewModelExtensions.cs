using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Geostatistics.PropertyPages
{
  /// <summary>
  /// The source page's call by ids alone (when the layer's own spatial reference can't be read): the mapping part's
  /// Initialize with no well-known texts, which builds the reference from the ids.
  /// </summary>
  internal static class SpatialReferencesViewModelExtensions
  {
    public static Task Initialize(this SpatialReferencesViewModel vm, int? wkid, int? vcsWkid) =>
      vm.Initialize(wkid, null, vcsWkid, null);
  }
}
