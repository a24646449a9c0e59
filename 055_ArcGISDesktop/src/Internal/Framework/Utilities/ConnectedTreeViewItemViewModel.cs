using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// A tree node drawn with a connector line to its parent (contents trees): whether the line
  /// shows and its kind, which the node sets from its place in the tree.
  /// </summary>
  public class ConnectedTreeViewItemViewModel : TreeViewItemViewModel
  {
    private Visibility _connectorLineVisibility = Visibility.Collapsed;
    private ConnectingLineTypeEnum _connectingLineType = ConnectingLineTypeEnum.None;

    protected ConnectedTreeViewItemViewModel(ITreeViewRootNode root, TreeViewItemViewModel parent, bool lazyLoadChildren)
      : base(root, parent, lazyLoadChildren)
    {
    }

    /// <summary>Whether the connector line shows (collapsed until the node sets it).</summary>
    public Visibility ConnectorLineVisibility
    {
      get => _connectorLineVisibility;
      set => SetProperty(ref _connectorLineVisibility, value);
    }

    /// <summary>The kind of connector line.</summary>
    public ConnectingLineTypeEnum ConnectingLineType
    {
      get => _connectingLineType;
      set => SetProperty(ref _connectingLineType, value);
    }
  }
}
