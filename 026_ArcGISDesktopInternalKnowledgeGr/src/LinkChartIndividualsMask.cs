using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The link chart tables a selection is read from, as the mask bits of
  /// KnowledgeGraphModule.MapMemberIDSetToLinkChartMemberIDArray: 1 keeps the nodes, 2 the links,
  /// 4 the aggregated nodes and 8 the aggregated links (15, the default, keeps all four).
  /// </summary>
  [Flags]
  internal enum LinkChartIndividualsMask : long
  {
    NODES = 1,
    LINKS = 2,
    AGGRNODES = 4,
    AGGRLINKS = 8
  }
}
