using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The provenance property the provenance list is sorted by and in which direction.
  /// </summary>
  internal class ProvenanceSortInformation
  {
    public string SortPropertyName { get; internal set; }
    public ListSortDirection SortDirection { get; internal set; }
  }

  /// <summary>
  /// The relationship property to sort on
  /// </summary>
  internal enum RelationshipSortProperty
  {
    RelationshipTypeName,
    RelationshipSourceOrDestinationTypeName
  }

  /// <summary>
  /// Which property the relationship list is sorted by and in which direction.
  /// </summary>
  internal class RelationshipSortInformation
  {
    public RelationshipSortProperty SortProperty { get; internal set; }
    public ListSortDirection SortDirection { get; internal set; }
  }

  /// <summary>
  /// A sorted column of the results: the display column (sorted by the display property) or a
  /// column of properties, which are sorted in the column's direction one after the other.
  /// </summary>
  public class ColumnSortInfo
  {
    public bool IsDisplayColumn { get; set; }
    public ListSortDirection? ListSortDirection { get; set; }
    public List<string> AssociatedProperties { get; set; } = new List<string>();
  }
}
