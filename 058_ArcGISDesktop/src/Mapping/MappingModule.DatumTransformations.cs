using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The name query of the transformation picker, which runs without a progressor.</summary>
    internal Task<string> InternalQueryNameFromFactoryCodeAsync(int factoryCode, string wkt) =>
      InternalQueryNameFromFactoryCodeAsync(factoryCode, wkt, null);

    /// <summary>The layer spatial reference query of the transformation picker, without a progressor.</summary>
    internal Task<ICoordinateSystemInfoInterop> InternalQueryLayerSpatialReferenceAsync(int projectId, string mapPath, string layerName, CoordSystemShowType showType) =>
      InternalQueryLayerSpatialReferenceAsync(projectId, mapPath, layerName, showType, null);

    /// <summary>
    /// The horizontal datum transformations from a source coordinate system to the map's: whether one is
    /// required (the engine lists any) and the list, keyed by name, each value the transformation's XML.
    /// The engine's map query takes the map's own coordinate systems as the target.
    /// </summary>
    internal static Task<Tuple<bool, INativePropertySet>> QueryDatumTransformations(int projectId, string mapPath, int sourceWkid, string sourceWkt,
                                                                                    int targetWkid, string targetWkt) =>
      QueryDatumTransformationsForMapAsync(projectId, mapPath, sourceWkid, sourceWkt, 0, string.Empty);

    /// <summary>
    /// The horizontal and vertical datum transformations from a source coordinate system and its vertical system
    /// to the map's: whether one is required and the list, keyed by name, each value a property set with the
    /// transformation's XML (DatumTransformXML) and any error (Error).
    /// </summary>
    internal static Task<Tuple<bool, INativePropertySet>> QueryHVDatumTransformations(int projectId, string mapPath, int sourceWkid, string sourceWkt,
                                                                                      int sourceVcsWkid, string sourceVcsWkt, int targetWkid, string targetWkt,
                                                                                      int targetVcsWkid, string targetVcsWkt) =>
      QueryDatumTransformationsForMapAsync(projectId, mapPath, sourceWkid, sourceWkt, sourceVcsWkid, sourceVcsWkt);

    private static Task<Tuple<bool, INativePropertySet>> QueryDatumTransformationsForMapAsync(int projectId, string mapPath, int wkid, string wkt,
                                                                                              int vcsWkid, string vcsWkt)
    {
      return QueuedTask.Run(() =>
      {
        var transformations = Current.MapAuthoringService.QueryDatumTransformationsForMap(projectId, mapPath, wkid, wkt ?? string.Empty,
                                                                                           vcsWkid, vcsWkt ?? string.Empty);
        return Tuple.Create(transformations != null && transformations.Count() > 0, transformations);
      });
    }
  }
}
