using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
  /// <summary>The names and icons of the pixel editor's data edits.</summary>
  internal static class PixelEditorUtils
  {
    /// <summary>The fill and paste of a captured region work on a region; Noop on none.</summary>
    internal static bool IsRegionBasedOperation(esriPixelEditorOperation operation) =>
      operation == esriPixelEditorOperation.esriPixelEditorOperationFillDataCaptureRegion ||
      operation == esriPixelEditorOperation.esriPixelEditorOperationPasteDataCaptureRegion;

    internal static string GetName(esriPixelEditorOperation operation)
    {
      switch (operation)
      {
        case esriPixelEditorOperation.esriPixelEditorOperationFillDataCaptureRegion:
          return PixelEditorResources.FillRegion;
        case esriPixelEditorOperation.esriPixelEditorOperationPasteDataCaptureRegion:
          return PixelEditorResources.PasteRegion;
        default:
          return string.Empty;
      }
    }

    /// <summary>The resource key of the operation's icon (32 pixels when large, else 16).</summary>
    internal static string GetIcon(esriPixelEditorOperation operation, bool large)
    {
      string size = large ? "32" : "16";
      switch (operation)
      {
        case esriPixelEditorOperation.esriPixelEditorOperationFillDataCaptureRegion:
          return "PixelEditorFillRegion" + size;
        case esriPixelEditorOperation.esriPixelEditorOperationPasteDataCaptureRegion:
          return "PixelEditorPasteRegion" + size;
        default:
          return "GenericUnknown" + size;
      }
    }
  }
}
