using System.Collections.Generic;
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

    /// <summary>The nodes taken out by a change of the layer's lists, taken up again when their member comes back.</summary>
    protected IList<object> MovedViewModels = new List<object>();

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

    #region Drop

    /// <summary>Whether what is dragged may be dropped at the place among the node's children.</summary>
    protected virtual bool CanDropAtIndexInternal(DropPayload payload, int index)
    {
      return CanDropOnInternal(payload);
    }

    /// <summary>Whether what is dragged may be dropped into the layer: layers into a layer whose sublayers can be changed.</summary>
    protected virtual bool CanDropOnInternal(DropPayload payload)
    {
      return Layer is ILayerContainerEdit && payload.ContainsOnlyLayers;
    }

    /// <summary>Whether a drop into the node keeps to the category the node is listed under.</summary>
    protected virtual bool ShouldAccountForParentCategoryDuringDrop(DropPayload payload)
    {
      return true;
    }

    /// <summary>The index in the layer's list of a drop at the place among the node's children.</summary>
    protected virtual int GetAdjustedIndexFromContent(DropPayload payload, int index)
    {
      return index;
    }

    #endregion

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
