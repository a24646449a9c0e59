namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// Represents a node that implements <see cref="IPMTreeNode"/>
  /// </summary>
  internal interface IPMTreeNode
  {
    /// <summary>
    /// True if the node is a product node, false otherwise.<br/>
    /// NOTE: Profile Nodes should always return false.
    /// </summary>
    bool IsProductNode { get; }

    /// <summary>
    /// Typed to the S57 data source, so nodes for other product kinds cannot expose theirs here.
    /// </summary>
    S57ProductsDataSourceVM ProductsDataSource { get; }
  }
}
