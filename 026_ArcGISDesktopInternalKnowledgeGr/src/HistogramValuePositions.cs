using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Specifies where the value text is drawn relative to a bar of the KGHisogram.
  /// </summary>
  public enum HistogramValuePositions
  {
    #region Values
    /// <summary>
    /// Indicates the Text is drawn just inside the bottom edge of the bar
    /// </summary>
    InsideBottom,

    /// <summary>
    /// Indicates the Text is drawn just inside the top edge of the bar
    /// </summary>
    InsideTop,

    /// <summary>
    /// Indicates the Text is drawn just outside the bottom edge of the bar
    /// </summary>
    OutsideBottom,

    /// <summary>
    /// Indicates the Text is drawn just outside the top edge of the bar
    /// </summary>
    OutsideTop,
    #endregion
  }
}
