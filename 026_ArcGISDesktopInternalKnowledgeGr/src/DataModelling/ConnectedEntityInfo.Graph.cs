using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// The pair of connected entity types under the names the graph behaviour reads it by: the
  /// behaviour makes each pair as (origin, destination) and looks the pairs up by the origin's id.
  /// </summary>
  public partial class ConnectedEntityInfo
  {
    /// <summary>The origin entity type (the pair's first).</summary>
    public EntityTypeInfo OriginEntity => Entity1;

    /// <summary>The destination entity type (the pair's second).</summary>
    public EntityTypeInfo DestinationEntity => Entity2;

    /// <summary>The id of the origin entity type, by which the behaviour finds a type's pairs.</summary>
    public Guid Id => Entity1.Id;

    /// <summary>True while some of the pair's connections, either way, are collapsed into one line.</summary>
    public bool IsCollapsed => HasCollapsedForwardConnections || HasCollapsedBackwardConnections;

    /// <summary>True while the pair's forward connections are collapsed into one line.</summary>
    public bool IsCollapsedForward => HasCollapsedForwardConnections;
  }
}
