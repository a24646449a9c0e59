namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>The framework's tree view, on which the panes' trees are built.</summary>
  public class TreeView : System.Windows.Controls.TreeView
  {
  }
}
