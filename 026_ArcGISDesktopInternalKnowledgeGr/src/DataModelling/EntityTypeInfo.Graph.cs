using System;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  public partial class EntityTypeInfo
  {
    /// <summary>The entity type's id, as the graph behaviour matches a node's type by it.</summary>
    public Guid EntityTypeId => Id;
  }
}
