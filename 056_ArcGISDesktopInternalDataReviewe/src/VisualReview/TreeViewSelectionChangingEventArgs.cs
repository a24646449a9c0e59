using System;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>Names the tree selection that is changing.</summary>
  internal class TreeViewSelectionChangingEventArgs : EventArgs
  {
    public TreeViewSelectionChangingEventArgs(TreeViewSelection selection) => TreeViewSelection = selection;
    public TreeViewSelection TreeViewSelection { get; }
  }
}
