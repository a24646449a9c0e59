using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class AnnotationLayer
  {
    /// <summary>The annotation feature class the layer draws; null when its table is not a feature class.</summary>
    public FeatureClass GetFeatureClass()
    {
      Table table = GetTable();
      if (table is FeatureClass featureClass)
        return featureClass;
      table?.Dispose();
      return null;
    }
  }
}
