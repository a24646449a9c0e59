namespace ArcGIS.Desktop.BusinessAnalyst.Results.Common
{
  /// <summary>
  /// A view model whose changes the results pane follows (the colour-coded layer's symbology, whose
  /// updates refresh the pane's active tab).
  /// </summary>
  internal interface IResultsPaneSync
  {
  }
}
