using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.WorkflowPane
{
  /// <summary>
  /// The states that a query tree's root holds active for itself (not the application's states);
  /// the tree view turns them on and off through the root.
  /// </summary>
  internal class TreeViewState
  {
    private readonly HashSet<string> _activeStates = new HashSet<string>();

    public void ActivateState(string state)
    {
      _activeStates.Add(state);
    }

    public void DeactivateState(string state)
    {
      _activeStates.Remove(state);
    }
  }
}
