using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping.NA;

using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// The NACategory class provides a lookup key to the singular NAUtilityNetwork
  /// instance created for a specific combination of ProjectId, MapId and solve type.
  /// </summary>
  internal class NACategory : IEquatable<NACategory>
  {
    /// <summary>
    /// Return Project ID.
    /// </summary>
    public int ProjectID { get; }

    /// <summary>
    /// Return Map ID.
    /// </summary>
    public int MapID { get; }

    /// <summary>
    /// Return NASolveType for this category.
    /// </summary>
    public NASolveType SolveType { get; }

    /// <summary>
    /// Constructs a NACategory from a project identifier, a map identifier
    /// within that project and a solve type.
    /// </summary>
    /// <param name="projectID">The project ID.</param>
    /// <param name="mapID">The map ID consistent with the project ID given as the first argument.</param>
    /// <param name="solveType">The solve type.</param>
    internal NACategory(int projectID, int mapID, NASolveType solveType)
    {
      // No range check is done here; IsInitialized reports whether the values are usable.
      ProjectID = projectID;
      MapID = mapID;
      SolveType = solveType;
    }

    /// <summary>
    /// True is NACategory was properly initialized at construction.
    /// </summary>
    internal bool IsInitialized
  => (ProjectID >= 0 && MapID >= 0
  && SolveType != NASolveType.None);

    /// <summary>
    /// Return a value comparison for equality of instances of NACategory
    /// keyed on value comparison.
    /// </summary>
    /// <param name="otherObject">Other object instance to compare with this instance.</param>
    /// <returns>True if otherObject is an NACategory and it is equal to this instance.</returns>
    override public bool Equals(object otherObject)
    {
      // can compare? will trivially fail if null, of course.
      return (otherObject is NACategory otherCategory
         && IsEquivalent(otherCategory));
    }

    /// <summary>
    /// Strong-typed implementation of a value equals in the
    /// IEquatable spirit.
    /// </summary>
    /// <param name="othernacat">Other NACategory instance to check against this instance for equality.</param>
    /// <returns>True if other is not null and they are equal.</returns>
    public bool Equals(NACategory othernacat)
    {
      // Null-safe: IsEquivalent returns false for null.
      return IsEquivalent(othernacat);
    }

    /// <summary>
    /// Consistent with implementation of GetHashCode(), we should ensure
    /// this method has structural meaning in the dimension of the keyed
    /// value tuple.
    /// </summary>
    /// <param name="othernacat"></param>
    /// <returns></returns>
    private bool IsEquivalent(NACategory othernacat)
    {
      if (othernacat == null)
      {
        return false;
      }

      // Shortcut only; field comparison would give the same answer.
      if (Object.ReferenceEquals(othernacat, this))
      {
        return true;
      }
      return (ProjectID == othernacat.ProjectID
         && MapID == othernacat.MapID
         && SolveType == othernacat.SolveType);
    }

    /// <summary>
    /// Implement value equality as with the tuple on
    /// (ProjectID, MapID, SolveType) values given
    /// when this NACategory instance was constructed.
    /// </summary>
    /// <returns>Hash code combined from the key values.</returns>
    override public int GetHashCode()
    {
      // the input values are expected to be the project ID and
      // the map ID within that project, not the CLR hashcode of
      // either object.

      int hashCode
  = ((ProjectID >= 0) ? 3 * ProjectID + 91 : -1)
  - ((MapID >= 0) ? 17 * MapID + 213 : -1)
  + (((int)SolveType >= 0) ? 61 * (int)SolveType + 23 : -1);

      return hashCode;
    }
  }
}
