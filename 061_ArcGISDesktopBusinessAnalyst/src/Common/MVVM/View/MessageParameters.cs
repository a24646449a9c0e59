namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View
{
  /// <summary>
  /// A message that a view model asks its root view to show.
  /// </summary>
  public class MessageParameters
  {
  }
}
