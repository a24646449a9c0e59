using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>The layer of the given URI as T; null for a path, an URL or a layer of another kind.</summary>
    internal static T GetLayer<T>(string layerURI) where T : Layer =>
      string.IsNullOrWhiteSpace(layerURI) ? null : DataSourcesRasterModule.MappingInternal?.GetLayer(layerURI) as T;

    /// <summary>True for a catalog item that is a feature class.</summary>
    internal static bool IsFeatureItem(ItemInfoValue? item) => item.HasValue && ItemInfoHelper.IsFeatureClass(item.Value.typeID);
  }
}
