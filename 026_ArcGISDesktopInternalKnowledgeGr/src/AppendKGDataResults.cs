#nullable enable
using System.Collections.Generic;
using yWorks.Algorithms;
using yWorks.Geometry;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class AppendKGDataResults()
  {
	/// <summary>
	/// These start null; whoever builds the result must assign them.
	/// </summary>
	internal List<string> ValidTypeNames { get; set; } = null!;
	internal LayoutExtents LayoutExtents { get; set; } = null!;
	internal bool TopologyChanged { get; set; } = false;
  }
}
