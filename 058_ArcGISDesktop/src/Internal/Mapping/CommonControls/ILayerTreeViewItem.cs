 using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Layer Control Tree View Item
  /// </summary>
  public interface ILayerTreeViewItem
  {
    /// <summary>
    /// Name
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Automation Id of the Tree View Item
    /// </summary>
    string AutomationId { get; }

  }
}
