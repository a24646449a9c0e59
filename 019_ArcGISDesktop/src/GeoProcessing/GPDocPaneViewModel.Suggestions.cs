namespace ArcGIS.Desktop.GeoProcessing
{
  internal sealed partial class GPDocPaneViewModel
  {
    /// <summary>Whether the tool suggestion model is installed and the service supports it.</summary>
    internal static bool IsAIModelPresent => ArcGIS.Desktop.Internal.GeoProcessing.suggestions.is_supported();
  }
}
