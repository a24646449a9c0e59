namespace ArcGIS.Desktop.BusinessAnalyst.EvaluateSite.Models
{
  /// <summary>
  /// The buffer page's own model: the page keeps its entries itself and hands them to the wizard
  /// model when it is left.
  /// </summary>
  internal class BufferPageModel
  {
  }
}
