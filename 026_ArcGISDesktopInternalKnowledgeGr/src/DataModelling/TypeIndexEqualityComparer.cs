using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// Matches the indexes of several selected types (the details view shows the indexes they share):
  /// two indexes are the same when <see cref="TypeIndexInfo.Equals(TypeIndexInfo)"/> says so.
  /// </summary>
  public class TypeIndexEqualityComparer : IEqualityComparer<TypeIndexInfo>
  {
    public bool Equals(TypeIndexInfo x, TypeIndexInfo y)
    {
      if (ReferenceEquals(x, y))
        return true;
      return x != null && x.Equals(y);
    }

    /// <summary>By name, ignoring case, as the names are compared.</summary>
    public int GetHashCode(TypeIndexInfo obj) => StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj?.Name ?? string.Empty);
  }
}
