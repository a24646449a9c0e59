namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
  /// <summary>
  /// Page model for a bookmark series (BookmarkSeriesView's data context); it uses the common
  /// settings from the base.
  /// </summary>
  internal class BookmarkSeriesViewModel : MapSeriesViewModelBase
  {
  }
}
