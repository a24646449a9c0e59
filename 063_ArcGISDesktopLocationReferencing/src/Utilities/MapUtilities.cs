using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>The part's way into the mapping module.</summary>
  internal static class MapUtilities
  {
    internal static IInternalMappingModule InternalMapping => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
  }
}
