using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// A layer in the layer tree of the pickers, with its sublayers (those the filters pass) and the
  /// outlines of its features, queried once per kind of feature set.
  /// </summary>
  public class LayerVM : PropertyChangedBase, ILayerTreeViewItem
  {
    private bool _isSelected;
    private readonly Dictionary<LayerFeatureOutlineSelectionType, Geometry> _outlines = new Dictionary<LayerFeatureOutlineSelectionType, Geometry>();

    public LayerVM(Layer layer, Func<MapMember, bool> layerFilter = null, Func<CompositeLayer, bool> addSublayersFilter = null,
      bool storeReferenceToParentLayerVM = false, LayerVM parent = null)
    {
      Layer = layer;
      if (storeReferenceToParentLayerVM)
        ParentLayerVM = parent;
      if (layer is CompositeLayer composite && (addSublayersFilter == null || addSublayersFilter(composite)))
        foreach (var sublayer in composite.Layers.Where(l => layerFilter == null || layerFilter(l)))
          Layers.Add(new LayerVM(sublayer, layerFilter, addSublayersFilter, storeReferenceToParentLayerVM, this));
    }

    public Layer Layer { get; }

    /// <summary>Null unless the tree was built to keep it.</summary>
    public LayerVM ParentLayerVM { get; }

    public List<LayerVM> Layers { get; } = new List<LayerVM>();

    public string Name => Layer.Name;

    public string AutomationId => ILayerTreeViewItemHelpers.GetAutomationIdFromName(Name);

    public bool IsExpanded { get; set; }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    internal Geometry GetCachedLayerFeatureOutline(LayerFeatureOutlineSelectionType selectionType) =>
      _outlines.TryGetValue(selectionType, out var outline) ? outline : null;

    /// <summary>
    /// On the worker thread: the shapes of the layer's features (all, the selected ones or those in
    /// the active view's extent), unioned or kept as parts of one polygon. Null when the layer has
    /// no features.
    /// </summary>
    internal Geometry QueryLayerFeatureOutline(LayerFeatureOutlineSelectionType selectionType, LayerFeatureOutlineReturnType returnType)
    {
      if (!(Layer is BasicFeatureLayer featureLayer))
        return null;
      var filter = selectionType == LayerFeatureOutlineSelectionType.VisibleFeaturesInView && MappingModule.ActiveMapViewInternal?.Extent is Envelope extent
        ? new SpatialQueryFilter { FilterGeometry = extent, SpatialRelationship = SpatialRelationship.Intersects } : null;
      var shapes = new List<Geometry>();
      using (var cursor = selectionType == LayerFeatureOutlineSelectionType.SelectedFeatures ? featureLayer.GetSelection().Search(null, false) : featureLayer.Search(filter, false))
        while (cursor.MoveNext())
          using (var feature = cursor.Current as Feature)
            if (feature?.GetShape() is Geometry shape && !shape.IsEmpty)
              shapes.Add(shape);
      if (shapes.Count == 0)
        return null;

      Geometry outline;
      if (returnType == LayerFeatureOutlineReturnType.Union)
        outline = GeometryEngine.Instance.Union(shapes);
      else
      {
        var builder = new PolygonBuilderEx(shapes[0].SpatialReference);
        foreach (var polygon in shapes.OfType<Polygon>())
          builder.AddParts(polygon.Parts);
        outline = builder.ToGeometry();
      }
      _outlines[selectionType] = outline;
      return outline;
    }
  }
}
