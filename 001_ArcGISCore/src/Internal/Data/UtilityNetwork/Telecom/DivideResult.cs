using ArcGIS.Core.Data.UtilityNetwork;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents the result of a divide operation on a utility network's telecom line.
  /// </summary>
  public class DivideResult
  {

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DivideResult(IReadOnlyList<TelecomElement> dividedElements, IReadOnlyList<TelecomElement> connectedEdges)
    {
      // Both lists are stored as given, with no copy and no null check.
      DividedElements = dividedElements;
      ConnectedEdges = connectedEdges;
    }

    /// <summary>
    /// The divided telecom lines.
    /// </summary>
    public IReadOnlyList<TelecomElement> DividedElements { get; }

    /// <summary>
    /// The edges of the divided telecom lines that are connected to it, such as connections to conductors,
    /// other telecom lines, or network edge.
    /// </summary>
    public IReadOnlyList<TelecomElement> ConnectedEdges { get; }

  }
}
