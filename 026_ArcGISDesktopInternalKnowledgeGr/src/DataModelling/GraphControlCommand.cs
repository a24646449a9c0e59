/*
 * Commands are delivered through the callback registered with ISupportGraphControlCommands, which
 * passes each command with an object argument.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  /// <summary>
  /// Values are implicit and follow declaration order, so inserting a member shifts every later
  /// value; add new commands at the end.
  /// </summary>
  public enum GraphControlCommand
  {
    Initialize,
    InitializeWithPositions,
    FitGraphBounds,
    FitContent,
    EnableSelection,
    IncreaseZoom,
    DecreaseZoom,
    RefreshSelection,
    ClearSelection,
    AddNewNode,
    RemoveNode,
    AddNewEdge,
    RemoveEdge,
    SetNodeAlignment,
    DeleteSelectedItems,
    RemoveSelectedItems,
    UndoDeleteSelectedItems,
    ZoomTo,
    ExpandEdgeGroup,
    CollapseEdgeGroup,
    StartEdgeCreationWithSource,
    AddOrphanedEdge,
    RemoveOrphanedEdge,
    RefreshCurrentPosition,
    UpdateNodePosition,
    CopyGraphImageToClipboard
  }
}
