namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How alike two relationships of the selected instances are, best first: the aggregation helper
  /// pairs each row with the smallest value of its row and column, and takes 0 for no match, so the
  /// values start at 1 and a relationship of another type comes last.
  /// </summary>
  internal enum EComparison
  {
    Equal = 1,
    SameRelatedEntity,
    SameDirectionSameRelatedEntityType,
    SameRelatedEntityType,
    SameDirection,
    DifferentDirection,
    Non_Compatible
  }
}
