namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The drawing metrics that the engine measured for one view's last draw (IInternalMappingModule.QueryDrawingMetrics):
  /// the map's totals and one record a layer for the 2D layers, the 3D layers and the elevation surfaces.
  /// Each measure may be missing (the Is...Null reads); times are in milliseconds.
  /// </summary>
  public interface IDrawingMetricsInterop
  {
    bool IsMapDrawTimeNull();
    double GetMapDrawTime();
    bool IsTwoDFeatureCountNull();
    ulong GetTwoDFeatureCount();
    bool IsThreeDFeatureCountNull();
    ulong GetThreeDFeatureCount();
    bool IsThreeDMemoryUsageMBNull();
    double GetThreeDMemoryUsageMB();
    bool IsElevationSurfacesFeatureCountNull();
    ulong GetElevationSurfacesFeatureCount();

    ILayer2DMetricsInterop[] GetLayers2DMetrics();
    ILayer3DMetricsInterop[] GetLayers3DMetrics();
    IElevationSurfaceMetricsInterop[] GetElevationSurfaceMetrics();
  }

  /// <summary>One 2D layer's draw: its data access and, for each drawing phase, the time and the features drawn.</summary>
  public interface ILayer2DMetricsInterop
  {
    string GetLayerURI();
    bool IsDataAccessTimeNull();
    double GetDataAccessTime();
    bool IsGeographyTimeNull();
    double GetGeographyTime();
    bool IsGeographyFeatureCountNull();
    ulong GetGeographyFeatureCount();
    bool IsAnnotationTimeNull();
    double GetAnnotationTime();
    bool IsAnnotationFeatureCountNull();
    ulong GetAnnotationFeatureCount();
    bool IsSelectionTimeNull();
    double GetSelectionTime();
    bool IsSelectionFeatureCountNull();
    ulong GetSelectionFeatureCount();
    bool IsLabelingTimeNull();
    double GetLabelingTime();
    bool IsLabelingFeatureCountNull();
    ulong GetLabelingFeatureCount();
    bool IsMaskingTimeNull();
    double GetMaskingTime();
    bool IsMaskingFeatureCountNull();
    ulong GetMaskingFeatureCount();
  }

  /// <summary>One 3D layer's draw: data access, features, vertices, complexity and memory.</summary>
  public interface ILayer3DMetricsInterop
  {
    string GetLayerURI();
    bool IsDataAccessTimeNull();
    double GetDataAccessTime();
    bool IsFeatureCountNull();
    ulong GetFeatureCount();
    bool IsVertexCountNull();
    ulong GetVertexCount();
    bool IsComplexityIndexNull();
    double GetComplexityIndex();
    bool IsMemoryUsageMBNull();
    double GetMemoryUsageMB();
  }

  /// <summary>One elevation surface's draw: data access, elevation tiles, TINs and triangles.</summary>
  public interface IElevationSurfaceMetricsInterop
  {
    string GetLayerURI();
    bool IsDataAccessTimeNull();
    double GetDataAccessTime();
    bool IsElevationTileCountNull();
    ulong GetElevationTileCount();
    bool IsTinCountNull();
    ulong GetTinCount();
    bool IsTriangleCountNull();
    ulong GetTriangleCount();
  }
}
