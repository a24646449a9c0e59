using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    /// <summary>Clears the loading, message, error and updating states of the layer's pane contents (before its symbols are read).</summary>
    internal static void SetLayerSymbologyContentProviderFlags(ArcGIS.Desktop.Mapping.Layer layer)
    {
      SetLayerSymbologyContentProviderFlags(layer, false, false, false, null, false);
    }

    /// <summary>The symbol's preview drawn opaque (no transparency).</summary>
    internal static IPreviewBufferInterop GenerateSymbolPreviews_Sync(ArcGIS.Core.CIM.CIMSymbolReference symbolReference, PatchShapeArgs patchShapeArgs,
      bool useRealWorldSymbolSizes, ColorManagementSettings colorManagementSettings)
    {
      return GenerateSymbolPreviews_Sync(symbolReference, patchShapeArgs, useRealWorldSymbolSizes, colorManagementSettings, 0);
    }
  }
}
