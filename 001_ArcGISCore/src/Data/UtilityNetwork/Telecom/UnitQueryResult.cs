using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// The result object of a call to UnitIdentifierManager.Query
  /// </summary>
  public sealed class UnitQueryResult
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="UnitQueryResult"/> class.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="unitRanges">The unit ranges.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UnitQueryResult(UnitIdentifier container, IReadOnlyList<UnitRange> unitRanges)
    {
      // Both values are stored as given; Query fills the ranges with gaps first and content ranges
      // after them.
      Container = container;
      UnitRanges = unitRanges;
    }

    /// <summary>
    /// Gets the container.
    /// </summary>
    /// <value>
    /// The container.
    /// </value>
    public UnitIdentifier Container { get; }

    /// <summary>
    /// Gets the unit ranges.
    /// </summary>
    /// <value>
    /// The unit ranges.
    /// </value>
    public IReadOnlyList<UnitRange> UnitRanges { get; }
  }
}
