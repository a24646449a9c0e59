#nullable enable
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class AppendKGDataResults()
  {
	/// <summary>
	/// ValidTypeNames starts null and LayoutExtents at its default; whoever builds the result must
	/// assign both.
	/// </summary>
	internal List<string> ValidTypeNames { get; set; } = null!;
	internal LayoutExtents LayoutExtents { get; set; }
	internal bool TopologyChanged { get; set; } = false;
  }
}
