using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// Matches the relationship types of several selected relationship groups (the details view
  /// shows the types they share): two relationship types are the same when their names are,
  /// ignoring case.
  /// </summary>
  public class RelationshipTypeEqualityComparer : IEqualityComparer<RelationshipTypeInfo>
  {
    public bool Equals(RelationshipTypeInfo x, RelationshipTypeInfo y)
    {
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null)
        return false;
      return string.Equals(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
    }

    public int GetHashCode(RelationshipTypeInfo obj) => StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj?.Name ?? string.Empty);
  }
}
