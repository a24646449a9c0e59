using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.LayerControls
{
  /// <summary>
  /// Layer Item Container
  /// </summary>
  public interface ILayerItemContainer
  {
    /// <summary>
    /// Get the Children of this Container
    /// </summary>
    ObservableCollection<LayerItemVMBase> GetChildren();
    /// <summary>
    /// Event is called when Selection in this Layer Control is changed via Panel
    /// </summary>
    void OnSelectionChanged();
  }
}
