using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Container for LayerItemViewModels (used for Layer and CompositeLayer types)
  /// </summary>
  public class LayerContainer : PropertyChangedBase, ILayerTreeViewItem
  {
    private bool _isSelected = false;

    /// <summary>
    /// Layers
    /// </summary>
    public List<LayerVM> Layers { get; } = new List<LayerVM>();

    /// <summary>
    /// The TreeView folder containing map datasets
    /// </summary>
    /// <param name="name">Name of the folder</param>
    /// <param name="layers">The layers that should be in the folder</param>
    /// <param name="layerFilter">Filter for what layers should be added.</param>
    /// <param name="addSublayersFilter">Filter for what composite layers should have their sub layers added as well.</param>
    /// <param name="storeReferenceToParentLayerVM">Specifies whether to store a reference to it's parent LayerVM.</param>
    public LayerContainer(string name, ReadOnlyObservableCollection<Layer> layers, Func<MapMember, bool> layerFilter = null, Func<CompositeLayer, bool> addSublayersFilter = null,
      bool storeReferenceToParentLayerVM = false)
    {
      // The name may be empty; the picker view model uses an empty name for its root container.
      this.Name = name;
      // A null collection leaves the container empty.
      if (layers != null)
      {
        foreach (var layer in layers)
        {
          // A null filter keeps every layer. The same filters and the parent-reference flag are
          // passed down to each LayerVM.
          if (layerFilter == null || layerFilter(layer))
            this.Layers.Add(new LayerVM(layer, layerFilter, addSublayersFilter, storeReferenceToParentLayerVM));
        }
      }
    }

    /// <summary>
    /// Node label
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// AutomationId used to identify the layer tree view item in UI automated tests.
    /// </summary>
    public string AutomationId => ILayerTreeViewItemHelpers.GetAutomationIdFromName(Name);

    /// <summary>
    /// Expand or collapse an item in the treelist
    /// </summary>
    public bool IsExpanded { get; set; } = true;

    /// <summary>
    /// Whether this item is selected at present
    /// </summary>
    public bool IsSelected
    {
      get { return _isSelected; }
      // Raises PropertyChanged only when the value changes; IsExpanded raises none.
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }
  }
}
