namespace ArcGIS.Desktop.Internal.Bathymetry.Resources
{
  /// <summary>
  /// The texts of the compose surface pane: its tabs, file dialogs, messages, the sort orders and
  /// the name of the definition query that it sets on the mosaic layer.
  /// </summary>
  internal static class ComposeSurfaceRes
  {
    internal static string None => "<None>";

    internal static string Ascending => "Ascending";

    internal static string Descending => "Descending";

    internal static string ComposeSurface => "Compose Surface";

    internal static string Datasets => "Datasets";

    internal static string DatasetsTooltip => "The datasets that make up the surface.";

    internal static string Sorting => "Sorting";

    internal static string SortingTooltip => "The rules that order the datasets of the surface.";

    internal static string Error => "Error";

    internal static string FailedToFindFeature => "The feature could not be found.";

    internal static string FailedToPanTo => "Failed to pan to the feature.";

    internal static string FailedToZoomTo => "Failed to zoom to the feature.";

    internal static string NewModel => "New Model";

    internal static string ModelFileLocation => "Model File Location";

    internal static string OpenModelFile => "Open Model File";

    internal static string OpenRuleFile => "Open Rule File";

    internal static string SaveAsRuleFile => "Save Rule File As";
  }
}
