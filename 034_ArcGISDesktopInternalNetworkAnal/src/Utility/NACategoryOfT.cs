using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// A lookup key of a project identifier, a map identifier within that project and a category
  /// (a solve type, a data source type), compared by value. The category that stands for none is
  /// given at construction.
  /// </summary>
  internal class NACategory<T> : IEquatable<NACategory<T>> where T : struct, Enum
  {
    private readonly T _noneCategoryType;

    public int ProjectID { get; }

    public int MapID { get; }

    public T CategoryType { get; }

    internal NACategory(int projectID, int mapID, T categoryType, T noneCategoryType)
    {
      ProjectID = projectID;
      MapID = mapID;
      CategoryType = categoryType;
      _noneCategoryType = noneCategoryType;
    }

    /// <summary>
    /// True when the identifiers are set and the category is not the none category.
    /// </summary>
    internal bool IsInitialized
      => ProjectID >= 0 && MapID >= 0 && !EqualityComparer<T>.Default.Equals(CategoryType, _noneCategoryType);

    public override bool Equals(object otherObject) => otherObject is NACategory<T> other && Equals(other);

    public bool Equals(NACategory<T> other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(other, this))
        return true;
      return ProjectID == other.ProjectID && MapID == other.MapID
        && EqualityComparer<T>.Default.Equals(CategoryType, other.CategoryType);
    }

    public override int GetHashCode() => HashCode.Combine(ProjectID, MapID, CategoryType);
  }
}
