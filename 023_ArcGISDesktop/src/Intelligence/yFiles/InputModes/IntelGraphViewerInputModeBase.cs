using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using System.Collections.Generic;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
  /// <summary>
  /// Viewer-based counterpart of IntelGraphEditorInputModeBase with the same selection, expansion,
  /// right click and tooltip helpers.
  /// </summary>
  internal class IntelGraphViewerInputModeBase : GraphViewerInputMode
  {
    public IntelGraphViewerInputModeBase(string linkChartUri)
    {
      LinkChartUri = linkChartUri;
    }

    internal string LinkChartUri { get; }

    /// <summary>
    /// Performs a selection of nodes.
    /// </summary>
    internal void PerformSelection(IList<INode> nodes, bool clearPreviousSelection = true)
    {
      // Started and finished events bracket the batch so listeners see a single selection change.
      SelectionEventArgs<IModelItem> selectionStartedEventArgs = CreateSelectionEventArgs(InputModeContext);
      OnMultiSelectionStarted(selectionStartedEventArgs);

      if (clearPreviousSelection)
        ClearSelection();

      for (int j = 0; j < nodes.Count; j++)
      {
        INode node = nodes[j];
        // Skipping already selected nodes makes duplicates and kept nodes harmless.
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
      // A null startingNodes expands from the nodes currently selected.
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
        // Marking the right click handled keeps the default handler from clearing the selection.
        e.Handled = true;
      }
    }

    internal void ModeOnQueryItemToolTip(object sender, QueryItemToolTipEventArgs<IModelItem> e)
    {
      // Display the tool tip for nodes only
      if (e.Handled)
      {
        // Leaves a tooltip set by an earlier handler in place.
        return;
      }

      if (e.Item is INode node)
      {
        // Nodes without a LinkChartNodeViewModel tag get no tooltip.
        if (node.Tag is LinkChartNodeViewModel viewModel)
        {
          e.ToolTip = viewModel.FullName;
        }
      }
    }
  }
}
