namespace ArcGIS.Desktop.Search
{
  /// <summary>The base of the indexing and browsing options' detail pages.</summary>
  internal class IndexAndBrowseOptionsDetailsPage : System.Windows.Controls.UserControl
  {
  }
}
