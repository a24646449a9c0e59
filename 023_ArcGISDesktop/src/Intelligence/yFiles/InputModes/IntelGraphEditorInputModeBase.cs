using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using System.Collections.Generic;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
  /// <summary>
  /// Editor-based base class for link chart input modes; keeps the chart URI and shares selection,
  /// neighbour expansion, right click and tooltip handling with the viewer base.
  /// </summary>
  internal class IntelGraphEditorInputModeBase : GraphEditorInputMode
  {
    public IntelGraphEditorInputModeBase(string linkChartUri)
    {
      LinkChartUri = linkChartUri;
    }

    internal string LinkChartUri { get; }

    /// <summary>
    /// Performs a selection of nodes.
    /// </summary>
    internal void PerformSelection(IList<INode> nodes, bool clearPreviousSelection = true)
    {
      // Started and finished events wrap the whole batch so listeners get one multi-selection
      // change instead of one per node.
      SelectionEventArgs<IModelItem> selectionStartedEventArgs = CreateSelectionEventArgs(InputModeContext);
      OnMultiSelectionStarted(selectionStartedEventArgs);

      if (clearPreviousSelection)
        ClearSelection();

      for (int j = 0; j < nodes.Count; j++)
      {
        INode node = nodes[j];
        // Already selected nodes are skipped, so duplicates in the list and nodes kept from an
        // earlier selection cause no repeated SetSelected calls.
        if (!GraphSelection.IsSelected(node))
        {
          SetSelected(node, true);
        }
      }

      // fire selection changed event
      SelectionEventArgs<IModelItem> selectionFinishedEventArgs = CreateSelectionEventArgs(InputModeContext);
      OnMultiSelectionFinished(selectionFinishedEventArgs);
    }

    /// <summary>
    /// Selects all direct neighbors of the selected nodes or the given starting nodes.
    /// </summary>
    internal void ExpandSelection(IList<INode> startingNodes = null)
    {
      // With startingNodes null the current GraphSelection is the starting set.
      var expandSelectionNodes = LinkChartService.yFilesService.GetExpandSelectionNodes(Graph, GraphSelection, startingNodes);

      // select the neighboring nodes
      PerformSelection(expandSelectionNodes);
    }

    /// <summary>
    /// Disables the default behavior of clearing selection(by setting Handled = true on the click event) when user RIGHT CLICKS on any place not on the graph(empty space).
    /// </summary>
    internal static void HandleClickInputModeOnClicked(object sender, ClickEventArgs e)
    {
      // Eat the event.
      if (e.MouseButtons == MouseButtons.Right)
      {
        // Handled stops the default handler, which would clear the selection on a right click.
        e.Handled = true;
      }
    }

    internal void ModeOnQueryItemToolTip(object sender, QueryItemToolTipEventArgs<IModelItem> e)
    {
      // Display the tool tip for nodes only
      if (e.Handled)
      {
        // Another handler already supplied a tooltip, so it is left untouched.
        return;
      }

      if (e.Item is INode node)
      {
        // Only nodes whose Tag is a LinkChartNodeViewModel get a tooltip; other nodes and edges
        // get none.
        if (node.Tag is LinkChartNodeViewModel viewModel)
        {
          e.ToolTip = viewModel.FullName;
        }
      }
    }
  }
}
