using System.Collections.Specialized;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// The node of a composite layer (a group layer, a service layer, ...): its children are the
  /// layer's sublayers and follow the layer's list once loaded.
  /// </summary>
  public class TOCLayerContainerViewModel : TOCLayerViewModel
  {
    public TOCLayerContainerViewModel(CompositeLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(layer, control, root, parent)
    {
      _contextMenuID = "esri_mapping_groupLayerContextMenu";
    }

    public override Layer Layer
    {
      get { return _layer; }
      protected set
      {
        // The handler leaves the old layer's sublayers before the layer changes and joins the new one's after.
        if (_layer == value)
          return;
        if (_layer is CompositeLayer oldLayer)
          oldLayer.InternalLayers.CollectionChanged -= Layers_CollectionChanged;
        base.Layer = value;
        if (_layer is CompositeLayer newLayer)
          newLayer.InternalLayers.CollectionChanged += Layers_CollectionChanged;
      }
    }

    public override void Dispose()
    {
      if (_layer is CompositeLayer layer)
        layer.InternalLayers.CollectionChanged -= Layers_CollectionChanged;
      base.Dispose();
    }

    private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      Utilities.StartOnUIThread(() =>
      {
        // A node never loaded loads the new list when it is first expanded.
        if (IsLoaded)
          ReloadChildren();
        else
          RefreshExpander();
      });
    }
  }
}
