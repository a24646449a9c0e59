using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>What the BIM and CAD georeferencing sessions share.</summary>
  internal static class BimCadSharedUtilities
  {
    /// <summary>The layer as a tool takes it for its input (the value the program makes of a layer for a tool), or null.</summary>
    internal static string GetFullQualifiedLayerPath(Layer layer) =>
      layer == null ? null : ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(layer).FirstOrDefault();
  }
}
