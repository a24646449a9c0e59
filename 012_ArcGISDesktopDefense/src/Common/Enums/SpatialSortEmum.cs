namespace ArcGIS.Desktop.Defense.Common.Enums
{
  /// <summary>
  /// The spatial sort that orders grid cells for auto numbering: from a corner (upper right, upper left, lower right,
  /// lower left) or along a Peano curve.
  /// </summary>
  public enum SpatialSortEmum
  {
    UR,
    UL,
    LR,
    LL,
    PEANO
  }
}
