using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer of a map, or a sublayer of a composite layer. Its drawing properties (visibility,
  /// transparency, scale range, expansion in the contents) are kept as the engine reports them.
  /// </summary>
  public abstract partial class Layer : MapMember
  {
    private bool _isVisible = true;
    private bool _isExpanded;
    private double _transparency;
    private double _minScale;
    private double _maxScale;
    private MapLayerType _mapLayerType;
    private DisplayCacheType _displayCacheType;
    private string _layerType;
    private string _layerTemplateXml;

    internal Layer() { }

    /// <summary>The map or composite layer that holds this layer.</summary>
    public ILayerContainer Parent { get; internal set; }

    /// <summary>The same holder as Parent, by the name the mapping code also reads it.</summary>
    public ILayerContainer Container => Parent;

    /// <summary>Whether the layer is switched on (it may still be hidden by its parent or its scale range).</summary>
    public bool IsVisible
    {
      get => _isVisible;
      internal set => SetProperty(ref _isVisible, value, nameof(IsVisible));
    }

    /// <summary>Switches the layer on or off in the engine, which then reports the change.</summary>
    public void SetVisibility(bool visibility) =>
      Map.UpdateMapMember(new MapMember[] { this }, LayerProperty.Visibility, new object[] { visibility });

    /// <summary>Expands or collapses the layer in the contents in the engine, which then reports the change.</summary>
    public void SetExpanded(bool expand) =>
      Map.UpdateMapMember(new MapMember[] { this }, LayerProperty.Expansion, new object[] { expand });

    /// <summary>Sets the layer's transparency (percent) in the engine, which then reports the change.</summary>
    public void SetTransparency(double transparency) =>
      Map.UpdateMapMember(new MapMember[] { this }, LayerProperty.Transparency, new object[] { transparency });

    /// <summary>Sets one of the layer's properties in its map; on the worker thread.</summary>
    internal void SetProperty(LayerProperty property, object value) => Map.UpdateMapMember(new MapMember[] { this }, property, new[] { value });

    /// <summary>
    /// Whether the layer draws in the view: the view shows the layer's map, and the layer and every
    /// group layer above it are switched on.
    /// </summary>
    public bool IsVisibleInView(MapView mapView)
    {
      if (mapView?.Map == null || mapView.Map != Map)
        return false;
      for (var layer = this; layer != null; layer = layer.Parent as Layer)
      {
        if (!layer.IsVisible)
          return false;
      }
      return true;
    }

    /// <summary>The layer's place in its map or composite layer, top first; -1 when it has none.</summary>
    internal int GetContainerIndex() => Parent?.Layers.IndexOf(this) ?? -1;

    /// <summary>The layer's depth priority in its map (LayerProperty.DepthPriority); 0 when unset.</summary>
    public int DepthPriority => GetProperty(ArcGIS.Desktop.Internal.Mapping.LayerProperty.DepthPriority) is int p ? p : 0;

    /// <summary>The layer's fields as its contents show them; on the worker thread.</summary>
    public FieldDescription[] QueryLayerFieldInfo() => GetFieldDescriptionsFromEngine(false).ToArray();

    /// <summary>Whether the layer draws in a scene's 3D or 2D layers (LayerProperty.SceneLayerType); 2D when unset.</summary>
    public SceneLayerType SceneLayerType => GetProperty(ArcGIS.Desktop.Internal.Mapping.LayerProperty.SceneLayerType) is { } t ? (SceneLayerType)Convert.ToInt32(t) : SceneLayerType.SceneLayer2D;

    /// <summary>Whether the layer is expanded in the contents pane.</summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      internal set => SetProperty(ref _isExpanded, value, nameof(IsExpanded));
    }

    /// <summary>Transparency in percent, 0 (opaque) to 100.</summary>
    public double Transparency
    {
      get => _transparency;
      internal set => SetProperty(ref _transparency, value, nameof(Transparency));
    }

    /// <summary>The smallest scale (largest denominator) the layer draws at; 0 for no limit.</summary>
    public double MinScale
    {
      get => _minScale;
      internal set => SetProperty(ref _minScale, value, nameof(MinScale));
    }

    /// <summary>The largest scale (smallest denominator) the layer draws at; 0 for no limit.</summary>
    public double MaxScale
    {
      get => _maxScale;
      internal set => SetProperty(ref _maxScale, value, nameof(MaxScale));
    }

    /// <summary>The role of the layer in its map: an operational layer or a basemap layer.</summary>
    public MapLayerType MapLayerType => _mapLayerType;

    /// <summary>How the layer's drawing is cached.</summary>
    public DisplayCacheType DisplayCacheType => _displayCacheType;

    /// <summary>Clears the features the layer has cached for drawing, so that it draws afresh.</summary>
    public void ClearDisplayCache() => MappingModule.Current.MapAuthoringService.ClearFeatureCache(ProjectID, new[] { URI });

    /// <summary>The name of the layer's CIM type (for example CIMFeatureLayer), as the engine reports it.</summary>
    public string LayerType => _layerType;

    /// <summary>The template the layer was made from (the engine hands it as CIM XML), or null.</summary>
    public CIMLayerTemplate LayerTemplate =>
      string.IsNullOrEmpty(_layerTemplateXml) ? null : XmlUtil.DeserializeCIMObject(_layerTemplateXml) as CIMLayerTemplate;

    private IReadOnlyList<LegendGroup> _legendGroups = new List<LegendGroup>();

    /// <summary>Whether the layer's legend is loaded (its groups are in <see cref="LegendGroups"/>).</summary>
    public virtual LegendStatus LegendStatus { get; protected set; } = LegendStatus.Unloaded;

    /// <summary>The groups of the layer's legend, as the engine last handed them over.</summary>
    public IReadOnlyList<LegendGroup> LegendGroups => _legendGroups;

    /// <summary>Takes the legend the engine drew for the layer; the legend is then loaded.</summary>
    internal void SetLegendGroups(ILegendGroupInterop[] legendGroups)
    {
      _legendGroups = (legendGroups ?? Array.Empty<ILegendGroupInterop>()).Select(g => new LegendGroup(g)).ToList();
      LegendStatus = LegendStatus.Loaded;
      NotifyPropertyChanged(nameof(LegendGroups));
      NotifyPropertyChanged(nameof(LegendStatus));
    }

    /// <summary>Whether the layer's data source is open (not broken, invalid or unknown).</summary>
    public bool Valid => ConnectionStatus == ConnectionStatus.Connected;

    /// <summary>Whether the layer's features can be selected, as its table's flags tell.</summary>
    public virtual bool SupportsSelection => TableFlags.HasFlag(TableFlags.eCanSelect);

    /// <summary>The layer's CIM definition as the engine holds it now.</summary>
    public CIMBaseLayer GetDefinition()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      ICIMPayload[] payloads = MappingModule.Current.MapAuthoringService.QueryLayerDefinitions(ProjectID, new[] { URI }, CIMPayloadFormat.XML);
      string xml = payloads?.FirstOrDefault()?.GetXMLString();
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMBaseLayer;
    }

    /// <summary>
    /// Whether time settings can be applied to the layer: it can when its data has time (time
    /// fields or a time dimension in its definition); null settings ask whether any can.
    /// </summary>
    public virtual bool CanSetTime(TimeParameters timeParams)
    {
      switch (GetDefinition())
      {
        case CIMBasicFeatureLayer featureLayer:
          return featureLayer.FeatureTable?.TimeFields != null || featureLayer.FeatureTable?.TimeDimensionFields != null;
        case CIMMosaicLayer mosaicLayer:
          return mosaicLayer.TimeFields != null || mosaicLayer.TimeDefinition != null;
        case CIMRasterLayer rasterLayer:
          return rasterLayer.TimeDimensionFields != null || rasterLayer.TimeDefinition != null;
      }
      return false;
    }

    /// <summary>Hands the engine a new CIM definition of the layer, which it redraws with.</summary>
    public void SetDefinition(CIMBaseLayer definition)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateLayerDefinitions(ProjectID, new[] { Map?.URI }, new[] { URI },
        MappingModule.MakePayloads(definition, CIMPayloadFormat.XML), new[] { true });
    }

    /// <summary>The spatial reference of the layer's data, or null when the engine knows none.</summary>
    public SpatialReference GetSpatialReference()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      string xml = MappingModule.Current.MapAuthoringService.QueryLayerSpatialReference(ProjectID, URI);
      return string.IsNullOrEmpty(xml) ? null : SpatialReferenceBuilder.FromXml(xml);
    }

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.Visibility, ref _isVisible, !creating, () => IsVisible);
      TrySetProperty(properties, LayerProperty.Expansion, ref _isExpanded, !creating, () => IsExpanded);
      TrySetProperty(properties, LayerProperty.Transparency, ref _transparency, !creating, () => Transparency);
      TrySetProperty(properties, LayerProperty.MinScale, ref _minScale, !creating, () => MinScale);
      TrySetProperty(properties, LayerProperty.MaxScale, ref _maxScale, !creating, () => MaxScale);
      TrySetProperty(properties, LayerProperty.MapLayerType, ref _mapLayerType, false);
      TrySetProperty(properties, LayerProperty.DisplayCacheType, ref _displayCacheType, false);
      TrySetProperty(properties, LayerProperty.Type, ref _layerType, false);
      TrySetProperty(properties, LayerProperty.LayerTemplate, ref _layerTemplateXml, false);
    }

    protected internal override bool CanSetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.Visibility:
        case LayerProperty.Expansion:
        case LayerProperty.Transparency:
        case LayerProperty.MinScale:
        case LayerProperty.MaxScale:
          return true;
      }
      return base.CanSetProperty(prop);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      switch (prop)
      {
        case LayerProperty.Visibility:
          if (value != null) IsVisible = System.Convert.ToBoolean(value);
          break;
        case LayerProperty.Expansion:
          if (value != null) IsExpanded = System.Convert.ToBoolean(value);
          break;
        case LayerProperty.Transparency:
          if (value != null) Transparency = System.Convert.ToDouble(value);
          break;
        case LayerProperty.MinScale:
          if (value != null) MinScale = System.Convert.ToDouble(value);
          break;
        case LayerProperty.MaxScale:
          if (value != null) MaxScale = System.Convert.ToDouble(value);
          break;
        case LayerProperty.MapLayerType:
          if (value != null) _mapLayerType = (MapLayerType)System.Convert.ToInt32(value);
          break;
        case LayerProperty.DisplayCacheType:
          if (value != null) _displayCacheType = (DisplayCacheType)System.Convert.ToInt32(value);
          break;
        case LayerProperty.Type:
          _layerType = value?.ToString();
          break;
        case LayerProperty.LayerTemplate:
          _layerTemplateXml = value?.ToString();
          break;
        default:
          base.SyncProperty(prop, value);
          break;
      }
    }

    protected internal override object GetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.Visibility:
          return _isVisible;
        case LayerProperty.Expansion:
          return _isExpanded;
        case LayerProperty.Transparency:
          return _transparency;
        case LayerProperty.MinScale:
          return _minScale;
        case LayerProperty.MaxScale:
          return _maxScale;
        case LayerProperty.MapLayerType:
          return _mapLayerType;
        case LayerProperty.DisplayCacheType:
          return _displayCacheType;
        case LayerProperty.Type:
          return _layerType;
      }
      return base.GetProperty(prop);
    }
  }
}
