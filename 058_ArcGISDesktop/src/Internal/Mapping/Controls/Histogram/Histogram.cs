namespace ArcGIS.Desktop.Internal.Mapping.Controls.Histogram
{
  /// <summary>
  /// The histogram of the classification pages: the kind of graph it draws, which the classification
  /// callbacks report (no file names a kind).
  /// </summary>
  public partial class Histogram
  {
    public enum GraphTypeEnum
    {
    }
  }
}
