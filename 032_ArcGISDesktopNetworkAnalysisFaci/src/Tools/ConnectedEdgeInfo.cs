using System.Windows.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  /// <summary>
  /// A link of the section order from one section's circle: the line drawn for it (null while not
  /// drawn) and the circle of the section it leads to.
  /// </summary>
  internal class ConnectedEdgeInfo
  {
    public ConnectedEdgeInfo(DirectedLine directedLine, Border connectedCircuitSectionCircle)
    {
      DirectedLine = directedLine;
      ConnectedCircuitSectionCircle = connectedCircuitSectionCircle;
    }

    public DirectedLine DirectedLine { get; private set; }
    public Border ConnectedCircuitSectionCircle { get; }

    /// <summary>The line drawn for the link now.</summary>
    public void UpdateDirectedLine(DirectedLine directedLine) => DirectedLine = directedLine;
  }
}
