namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The level of an element in the knowledge graph contents tree, from the graph down.
  /// </summary>
  public enum KnowledgeGraphTocElementType
  {
    /// <summary>The graph itself.</summary>
    Root,

    /// <summary>A heading under the graph (an investigation, a group).</summary>
    Head,

    /// <summary>An entity or relationship type.</summary>
    Type,

    /// <summary>An item under a type.</summary>
    Node
  }
}
