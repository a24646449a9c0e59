namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  /// <summary>
  /// A view model that the results pane keeps in step with (the colour-coded layer's symbology).
  /// </summary>
  internal interface IResultsPaneSync
  {
  }
}
