using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The layer as the other mapping classes and parts see it through IInternalLayer: its CIM type
  /// (LayerType), whether it has a table, its scale and distance ranges in a view, its full name,
  /// CIM definition, capabilities and hash.
  /// </summary>
  public abstract partial class Layer : IInternalLayer
  {
    /// <summary>Whether the layer has a table (it is not a pure graphics layer), as the engine reports it; a feature layer has one when unreported.</summary>
    bool IInternalLayer.HasTable
    {
      get => GetProperty(LayerProperty.HasTable) is { } hasTable ? Convert.ToBoolean(hasTable) : this is BasicFeatureLayer;
      set => SyncProperty(LayerProperty.HasTable, value);
    }

    /// <summary>Whether the layer draws in the view: see <see cref="IsVisibleInView(MapView)"/>.</summary>
    bool IInternalLayer.IsVisibleInView(MapViewInternal mapView) => IsVisibleInView(mapView?.ToMapView());

    /// <summary>Whether the view's scale lies in the layer's scale range (and its parents', with checkParent), the map's rule for the maximum scale kept.</summary>
    bool IInternalLayer.IsInScaleRange(MapViewInternal mapView, bool checkParent)
    {
      double scale = mapView?.Camera.Scale ?? double.NaN;
      bool includeMaximum = (Map as IInternalMap)?.IncludeMaximumInScaleRanges ?? false;
      return (checkParent ? SelfAndAncestors : new[] { this })
        .All(layer => TOCUtils.IsInScaleRange(scale, layer.MinScale, layer.MaxScale, includeMaximum));
    }

    /// <summary>Whether the view's camera height (meters above the ground) lies in the layer's distance range (and its parents', with checkParent); a limit of 0 or less is none, and a 2D view has no distance.</summary>
    bool IInternalLayer.IsInDistanceRange(MapViewInternal mapView, bool checkParent)
    {
      var camera = mapView?.Camera ?? default;
      if (mapView == null || mapView.Is2D || camera.IsEmpty)
        return true;
      double distance = camera.EyeXYZ.Z * mapView.GetHeightMetersPerUnit() - mapView.GetCameraGroundElevation();
      return (checkParent ? SelfAndAncestors : new[] { this }).All(layer =>
      {
        double minDistance = layer.GetProperty(LayerProperty.MinDistance) is { } min ? Convert.ToDouble(min) : 0;
        double maxDistance = layer.GetProperty(LayerProperty.MaxDistance) is { } max ? Convert.ToDouble(max) : 0;
        return (minDistance <= 0 || distance >= minDistance) && (maxDistance <= 0 || distance <= maxDistance);
      });
    }

    /// <summary>The contents pane makes no icon of its own for a layer: none.</summary>
    ImageSource IInternalLayer.GetSmallImageSource(bool isValid, bool isVisible, bool isVisibleAtScale, bool isParentVisible) => null;

    /// <summary>The names of the group or composite layers that hold the layer, outermost first, and its own, joined by "\".</summary>
    string IInternalLayer.GetFullName() => string.Join("\\", SelfAndAncestors.Reverse().Select(layer => layer.Name));

    /// <summary>The layer's CIM definition, read on the worker thread.</summary>
    Task<CIMBaseLayer> IInternalLayer.QueryCIMDefinitionAsync() => QueuedTask.Run(() => GetDefinition());

    /// <summary>The layer's capabilities (one bit each) as the engine reports them; 0 when unreported.</summary>
    long IInternalLayer.Capabilities => GetProperty(LayerProperty.Capabilities) is { } capabilities ? Convert.ToInt64(capabilities) : 0;

    /// <summary>The engine's hash of the layer for the viewing mode, made as the map's is.</summary>
    Task<string> IInternalLayer.GenerateHashAsync(MapViewingMode mode) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.GenerateHash(ProjectID, URI, mode));

    /// <summary>Whether the layer's legend can follow the features in view, as the engine reports it; false when unreported.</summary>
    bool IInternalLayer.SupportsDynamicLegends => GetProperty(LayerProperty.SupportsDynamicLegends) is { } supports && Convert.ToBoolean(supports);
  }
}
