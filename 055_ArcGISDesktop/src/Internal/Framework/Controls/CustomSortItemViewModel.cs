namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>One field of a custom sort, whose controller (ICustomSortItemController) keeps the sort priorities.</summary>
  public class CustomSortItemViewModel
  {
  }
}
