namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// The layout service's calls in the form the report export handler makes them: the dynamic text of a
  /// layout or report is refreshed by the element service, which holds that step (as DynamicTextUpdater calls it).
  /// </summary>
  internal static class LayoutServiceCallForms
  {
    internal static void RefreshDynamicText(this ServiceContracts.ILayoutService service, int repositoryID, string layoutPath) =>
      ArcGIS.Desktop.Layouts.LayoutsModule.ElementService.RefreshDynamicText(repositoryID, layoutPath);
  }
}
