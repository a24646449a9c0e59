/*
 * Holds one knowledge graph record shown in the viewer; each node can point to a following node
 * through Next, so nodes form a singly linked chain.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A node on the viewer that represents a record in the knowledge graph
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("Name = {DetailsViewNamedObject?.DisplayExpressionValue} Next = {Next?.DetailsViewNamedObject?.DisplayExpressionValue} IsRoot - {IsRoot}")]
  public class Node
  {
    public bool IsRoot { get; set; }
    public Node Next { get; set; }
    public DetailsViewNamedObject DetailsViewNamedObject { get; set; }
    public int TabIndex { get; set; }
    public bool ConnectWithRelationship { get; private set; }
    public string Name
    {
      get
      {
        // Null when no record object is set.
        return DetailsViewNamedObject?.DisplayExpressionValue;
      }
    }

    /// <summary>
    /// connectWithRelationship defaults to true and cannot be changed after construction.
    /// </summary>
    public Node(DetailsViewNamedObject gi, int index, bool connectWithRelationship = true)
    {
      DetailsViewNamedObject = gi;
      TabIndex = index;
      ConnectWithRelationship = connectWithRelationship;
    }
  }
}
