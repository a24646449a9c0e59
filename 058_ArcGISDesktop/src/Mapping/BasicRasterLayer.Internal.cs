/*
 * Holds the raster layer's state that the engine reports and sends changes back to the raster
 * layer service. The properties in a fixed list are copied into a dictionary when the layer is
 * initialized and replaced each time the engine syncs one. The typed interface getters read that
 * dictionary through a single converting helper. Setters and async members call the service with
 * the project ID, the map's URI and the layer's URI. Most run inside QueuedTask.Run; the
 * synchronous ones check the thread first. The colorizer is held in its own field, read from the
 * layer on first use and sent to the engine only by SetColorizerAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The raster layer's rendering and source state: what the engine reports in the layer's
  /// properties, what its definition holds, and the raster layer service for the rest.
  /// </summary>
  public abstract partial class BasicRasterLayer : IInternalBasicRasterLayer
  {
    /// <summary>
    /// Only these properties are kept in the dictionary; SyncProperty and GetProperty test
    /// membership with Array.IndexOf on each call. A raster property missing from this list falls
    /// through to the base class, and every typed getter below then reads it as its default.
    /// </summary>
    private static readonly LayerProperty[] RasterLayerProperties =
    {
      LayerProperty.Brightness, LayerProperty.Contrast, LayerProperty.Gamma, LayerProperty.ColorizerType,
      LayerProperty.CanRenderRGB, LayerProperty.CanRenderDiscrete, LayerProperty.CanRenderColormap, LayerProperty.CanRenderClassify,
      LayerProperty.CanRenderUniqueValue, LayerProperty.CanRenderVectorField, LayerProperty.CanRenderShadedRelief,
      LayerProperty.SupportsEsriStretch, LayerProperty.SensorAzimuthAngle, LayerProperty.CouldBeSurface, LayerProperty.SourceIsTileCache,
      LayerProperty.IsMultidimensional, LayerProperty.MultidimensionalInfo, LayerProperty.SourceRasterProperties, LayerProperty.IsSARBurst,
      LayerProperty.SARPolarization, LayerProperty.IsThematic, LayerProperty.IsSegmented, LayerProperty.CustomDataTag, LayerProperty.CanFocus,
      LayerProperty.IsFocused, LayerProperty.HasStatsHistogram, LayerProperty.HasPixelTable, LayerProperty.CanGeoreference,
      LayerProperty.CustomSymbologyName, LayerProperty.AvailableCustomSymbologyList, LayerProperty.SourceIsRadarData,
      LayerProperty.ShowLegendClassVisibility
    };

    /// <summary>
    /// Raw values as the engine reported them, boxed and possibly null; a missing key means the
    /// property was never reported.
    /// </summary>
    private readonly Dictionary<LayerProperty, object> _rasterPropertyValues = new Dictionary<LayerProperty, object>();
    /// <summary>
    /// Null until the colorizer is first read. Setting the interface's Colorizer changes only this
    /// field, and the engine keeps its own colorizer until SetColorizerAsync runs.
    /// </summary>
    private CIMRasterColorizer _colorizer;

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      // The base class is initialized first. After that only the listed keys that the property set
      // actually holds are copied, so a null set or an absent key leaves the entry missing rather
      // than null.
      base.Initialize(properties, managedProperties, creating, fireAny);
      foreach (LayerProperty prop in RasterLayerProperties)
      {
        if (properties != null && properties.ContainsKey(prop))
          _rasterPropertyValues[prop] = properties.GetValue(prop);
      }
    }

    /// <summary>
    /// A listed property replaces its cached value, even with null, and raises a change
    /// notification named after the enum member, such as "Brightness". Any other property goes to
    /// the base class.
    /// </summary>
    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if (Array.IndexOf(RasterLayerProperties, prop) < 0)
      {
        base.SyncProperty(prop, value);
        return;
      }
      _rasterPropertyValues[prop] = value;
      NotifyPropertyChanged(prop.ToString());
    }

    protected internal override object GetProperty(LayerProperty prop)
    {
      // A listed property that was never reported comes back as null here, not as the base class's
      // value.
      return Array.IndexOf(RasterLayerProperties, prop) < 0 ? base.GetProperty(prop) : _rasterPropertyValues.GetValueOrDefault(prop);
    }

    /// <summary>
    /// Converts a cached value to T in a fixed order. A missing or null value gives default(T), so
    /// an unreported bool reads as false. A value already of type T is returned as is. An enum
    /// target goes through Enum.ToObject, so a boxed int 3 becomes the member whose value is 3.
    /// Anything else goes through Convert.ChangeType: a boxed long 50 becomes int 50, and an
    /// incompatible value throws.
    /// </summary>
    private T GetRasterProperty<T>(LayerProperty prop)
    {
      if (!_rasterPropertyValues.TryGetValue(prop, out object value) || value == null)
        return default;
      if (value is T typed)
        return typed;
      if (typeof(T).IsEnum)
        return (T)Enum.ToObject(typeof(T), value);
      return (T)Convert.ChangeType(value, typeof(T));
    }

    private void SetRasterLayerBCG(int brightness, int contrast, double gamma)
    {
      // Throws unless called on the worker thread. The service is called before the cache changes,
      // so a failing call leaves the old values cached.
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.RasterLayerService.SetRasterLayerBCG(ProjectID, Map?.URI, URI, brightness, contrast, gamma);
      _rasterPropertyValues[LayerProperty.Brightness] = brightness;
      _rasterPropertyValues[LayerProperty.Contrast] = contrast;
      _rasterPropertyValues[LayerProperty.Gamma] = gamma;
    }

    /// <summary>The selected rows of the raster's attribute table (empty when none is selected).</summary>
    internal Task<long[]> GetSelectedIDsAsync() => QueuedTask.Run(() => GetSelectedIDsFromEngine() ?? Array.Empty<long>());

    internal Task SetSelectedIDsAsync(long[] oids) => QueuedTask.Run(() => SetSelectedIDsInEngine(oids));

    /// <summary>The raster functions the layer's source offers, as JSON (a list of function infos).</summary>
    internal Task<string> QueryRasterFunctionInfosAsync() =>
      QueuedTask.Run(() => MappingModule.Current.RasterLayerService.QueryRasterFunctionInfos(ProjectID, Map?.URI, URI));

    /// <summary>
    /// A null array gives an empty list. Each entry becomes one FieldDescription built from the
    /// field's XML and its CIM field description XML.
    /// </summary>
    private static List<FieldDescription> ToFieldDescriptions(IFieldInfoInterop[] fieldInfos) =>
      (fieldInfos ?? Array.Empty<IFieldInfoInterop>()).Select(info => new FieldDescription(info.GetFieldXML(), info.GetCIMFieldDescriptionXML())).ToList();

    int IInternalBasicRasterLayer.Contrast
    {
      get => GetRasterProperty<int>(LayerProperty.Contrast);
      // Brightness, contrast and gamma always go to the engine together. This setter sends the
      // cached brightness and gamma with the new contrast, and a value that was never reported is
      // read as 0.
      set => SetRasterLayerBCG(GetRasterProperty<int>(LayerProperty.Brightness), value, GetRasterProperty<double>(LayerProperty.Gamma));
    }

    int IInternalBasicRasterLayer.Brightness
    {
      get => GetRasterProperty<int>(LayerProperty.Brightness);
      // The new brightness is sent with the cached contrast and gamma.
      set => SetRasterLayerBCG(value, GetRasterProperty<int>(LayerProperty.Contrast), GetRasterProperty<double>(LayerProperty.Gamma));
    }

    double IInternalBasicRasterLayer.Gamma
    {
      get => GetRasterProperty<double>(LayerProperty.Gamma);
      // The new gamma is sent with the cached brightness and contrast.
      set => SetRasterLayerBCG(GetRasterProperty<int>(LayerProperty.Brightness), GetRasterProperty<int>(LayerProperty.Contrast), value);
    }

    /// <summary>The colorizer the layer holds; <see cref="IInternalBasicRasterLayer.SetColorizerAsync"/> hands it to the engine.</summary>
    CIMRasterColorizer IInternalBasicRasterLayer.Colorizer
    {
      // The first read calls GetColorizer on the caller's thread, and later reads return the
      // cached object until GetColorizerAsync refreshes it.
      get => _colorizer ??= GetColorizer();
      set => _colorizer = value;
    }

    RasterColorizerType IInternalBasicRasterLayer.ColorizerType => GetRasterProperty<RasterColorizerType>(LayerProperty.ColorizerType);

    string IInternalBasicRasterLayer.CustomSymbologyName
    {
      get => GetRasterProperty<string>(LayerProperty.CustomSymbologyName);
      // Writes only the cache; SetCustomSymbologyNameAsync is what sends a name through the map.
      set => _rasterPropertyValues[LayerProperty.CustomSymbologyName] = value;
    }

    string[] IInternalBasicRasterLayer.AvailableCustomSymbologyList
    {
      get => GetRasterProperty<string[]>(LayerProperty.AvailableCustomSymbologyList);
      // Writes only the cache; nothing here passes the list to the engine.
      set => _rasterPropertyValues[LayerProperty.AvailableCustomSymbologyList] = value;
    }

    RasterProperties IInternalBasicRasterLayer.SourceRasterProperties => GetRasterProperty<RasterProperties>(LayerProperty.SourceRasterProperties);

    bool IInternalBasicRasterLayer.CanRenderRGB => GetRasterProperty<bool>(LayerProperty.CanRenderRGB);
    bool IInternalBasicRasterLayer.CanRenderDiscrete => GetRasterProperty<bool>(LayerProperty.CanRenderDiscrete);
    bool IInternalBasicRasterLayer.CanRenderColormap => GetRasterProperty<bool>(LayerProperty.CanRenderColormap);
    bool IInternalBasicRasterLayer.CanRenderClassify => GetRasterProperty<bool>(LayerProperty.CanRenderClassify);
    bool IInternalBasicRasterLayer.CanRenderUniqueValue => GetRasterProperty<bool>(LayerProperty.CanRenderUniqueValue);
    bool IInternalBasicRasterLayer.CanRenderVectorField => GetRasterProperty<bool>(LayerProperty.CanRenderVectorField);
    bool IInternalBasicRasterLayer.CanRenderShadedRelief => GetRasterProperty<bool>(LayerProperty.CanRenderShadedRelief);
    bool IInternalBasicRasterLayer.SupportsEsriStretch => GetRasterProperty<bool>(LayerProperty.SupportsEsriStretch);
    bool IInternalBasicRasterLayer.SourceIsRadarData => GetRasterProperty<bool>(LayerProperty.SourceIsRadarData);
    bool IInternalBasicRasterLayer.IsSARBurst => GetRasterProperty<bool>(LayerProperty.IsSARBurst);
    bool IInternalBasicRasterLayer.CouldBeSurface => GetRasterProperty<bool>(LayerProperty.CouldBeSurface);
    bool IInternalBasicRasterLayer.SourceIsTileCache => GetRasterProperty<bool>(LayerProperty.SourceIsTileCache);
    bool IInternalBasicRasterLayer.IsMultidimensional => GetRasterProperty<bool>(LayerProperty.IsMultidimensional);
    bool IInternalBasicRasterLayer.IsThematic => GetRasterProperty<bool>(LayerProperty.IsThematic);
    bool IInternalBasicRasterLayer.IsSegmented => GetRasterProperty<bool>(LayerProperty.IsSegmented);
    double IInternalBasicRasterLayer.SensorAzimuthAngle => GetRasterProperty<double>(LayerProperty.SensorAzimuthAngle);
    bool IInternalBasicRasterLayer.HasStatsHistogram => GetRasterProperty<bool>(LayerProperty.HasStatsHistogram);
    string IInternalBasicRasterLayer.CustomDataTag => GetRasterProperty<string>(LayerProperty.CustomDataTag);
    string IInternalBasicRasterLayer.MultidimensionalInfo => GetRasterProperty<string>(LayerProperty.MultidimensionalInfo);
    bool IInternalBasicRasterLayer.CanFocus => GetRasterProperty<bool>(LayerProperty.CanFocus);

    bool IInternalBasicRasterLayer.IsFocused
    {
      get => GetRasterProperty<bool>(LayerProperty.IsFocused);
      set
      {
        // Must run on the worker thread. The order is service call, then cache, then event. The
        // event's first argument is this layer only when focusing, and its second only when
        // unfocusing.
        global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
        MappingModule.Current.RasterLayerService.SetLayerAsFocusImageLayer(ProjectID, Map?.URI, URI, value, false);
        _rasterPropertyValues[LayerProperty.IsFocused] = value;
        ArcGIS.Desktop.Mapping.Events.FocusedImageLayerChangedEvent.Publish(new ArcGIS.Desktop.Mapping.Events.FocusedImageLayerChangedEventArgs(value ? this : null, value ? null : this));
      }
    }

    bool IInternalBasicRasterLayer.HasPixelTable => GetRasterProperty<bool>(LayerProperty.HasPixelTable);

    RasterPixelType IInternalBasicRasterLayer.PixelType
    {
      get
      {
        global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
        // Not cached: each read asks the service, which requires the worker thread, and casts its
        // integer to the enum.
        return (RasterPixelType)MappingModule.Current.RasterLayerService.QueryPixelType(ProjectID, Map?.URI, URI);
      }
    }

    /// <summary>A histogram can be matched only where the layer has statistics and a histogram to stretch by.</summary>
    bool IInternalBasicRasterLayer.SupportsHistogramSpecificationStretch =>
      GetRasterProperty<bool>(LayerProperty.HasStatsHistogram) && GetRasterProperty<bool>(LayerProperty.SupportsEsriStretch);

    bool IInternalBasicRasterLayer.CanGeoreference => GetRasterProperty<bool>(LayerProperty.CanGeoreference);
    bool IInternalBasicRasterLayer.ShowLegendClassVisibility => GetRasterProperty<bool>(LayerProperty.ShowLegendClassVisibility);
    string IInternalBasicRasterLayer.SARPolarization => GetRasterProperty<string>(LayerProperty.SARPolarization);

    Task<CIMRasterColorizer> IInternalBasicRasterLayer.GetColorizerAsync(bool refresh)
    {
      return QueuedTask.Run(() =>
      {
        // With refresh the colorizer is read from the layer again; otherwise the cached one is
        // returned.
        if (refresh || _colorizer == null)
          _colorizer = GetColorizer();
        return _colorizer;
      });
    }

    Task IInternalBasicRasterLayer.SetColorizerAsync()
    {
      // Copied before queuing, so a Colorizer set after this call but before the task runs is not
      // what gets sent. A null colorizer sends nothing.
      CIMRasterColorizer colorizer = _colorizer;
      return QueuedTask.Run(() =>
      {
        if (colorizer == null)
          return;
        // Only the first XML payload made from the colorizer is passed to the service.
        MappingModule.Current.RasterLayerService.UpdateLayerColorizer(ProjectID, Map?.URI, URI,
          MappingModule.MakePayloads(colorizer, CIMPayloadFormat.XML).FirstOrDefault());
      });
    }

    Task<CIMRenderingRule> IInternalBasicRasterLayer.GetRenderingRuleAsync()
    {
      return QueuedTask.Run(() => (GetDefinition() as CIMRasterLayer)?.RenderingRule);
    }

    Task IInternalBasicRasterLayer.SetRenderingRuleAsync(CIMRenderingRule renderingRule)
    {
      // A null rule is passed to the service as a null string; otherwise the rule is serialized to
      // XML.
      return QueuedTask.Run(() => MappingModule.Current.RasterLayerService.UpdateLayerRenderingRule(ProjectID, Map?.URI, URI,
        renderingRule == null ? null : XmlUtil.SerializeCartoXObject(renderingRule)));
    }

    Task IInternalBasicRasterLayer.SetStretchTypeAsync(RasterStretchType type)
    {
      // The service takes an array of layer URIs; this layer is sent alone, with the enum cast to
      // its integer value.
      return QueuedTask.Run(() => MappingModule.Current.RasterLayerService.SetRasterLayersStretchType(ProjectID, Map?.URI, new[] { URI }, (int)type));
    }

    Task IInternalBasicRasterLayer.SetResamplingAsync(RasterResamplingType type)
    {
      // One-element URI array, with the resampling enum cast to its integer value, as for the
      // stretch type.
      return QueuedTask.Run(() => MappingModule.Current.RasterLayerService.SetRasterLayersResample(ProjectID, Map?.URI, new[] { URI }, (int)type));
    }

    /// <summary>The engine takes the bands blue, green, red; the alpha band is not part of the combination.</summary>
    Task IInternalBasicRasterLayer.SetBandCombinationAsync(int redBandIndex, int greenBandIndex, int blueBandIndex, int alphaBandIndex)
    {
      return QueuedTask.Run(() => MappingModule.Current.RasterLayerService.SetRasterLayersBandCombination(ProjectID, Map?.URI, new[] { URI }, blueBandIndex, greenBandIndex, redBandIndex));
    }

    Task<Table> IInternalBasicRasterLayer.GetPixelTableAsync()
    {
      // Wraps the data handle the service returns in a Table.
      return QueuedTask.Run(() => global::ArcGIS.Core.Internal.Interop.CreateWrapperOnDataHandle<Table>(
        MappingModule.Current.RasterLayerService.GetPixelTableHandle(ProjectID, Map?.URI, URI)));
    }

    Task<FieldDescription[]> IInternalBasicRasterLayer.GetPixelTableFieldInfosAsync()
    {
      return QueuedTask.Run(() => ToFieldDescriptions(MappingModule.Current.RasterLayerService.QueryPixelTableFieldInfos(ProjectID, Map?.URI, URI)).ToArray());
    }

    Task IInternalBasicRasterLayer.SetCustomSymbologyNameAsync(string name)
    {
      return QueuedTask.Run(() =>
      {
        // One member and one value are passed together. With no map nothing is sent, but the next
        // line still caches the name.
        Map?.UpdateMapMember(new MapMember[] { this }, LayerProperty.CustomSymbologyName, new object[] { name });
        _rasterPropertyValues[LayerProperty.CustomSymbologyName] = name;
      });
    }

    bool IInternalBasicRasterLayer.CanAllowFocus() => GetRasterProperty<bool>(LayerProperty.CanFocus);

    Task<bool> IInternalBasicRasterLayer.SetAsFocusImageAsync(bool yes)
    {
      return QueuedTask.Run(() =>
      {
        // Returns false and changes nothing when CanFocus is false or unreported. Otherwise it
        // uses the IsFocused setter, whose thread check passes because this runs inside
        // QueuedTask.Run.
        if (!GetRasterProperty<bool>(LayerProperty.CanFocus))
          return false;
        ((IInternalBasicRasterLayer)this).IsFocused = yes;
        return true;
      });
    }

    Task<FieldDescription[]> IInternalBasicRasterLayer.GetMultidimensionalRasterFieldInfosAsync()
    {
      return QueuedTask.Run(() => ToFieldDescriptions(MappingModule.Current.RasterLayerService.QueryMultidimensionalTableFieldInfos(ProjectID, Map?.URI, URI)).ToArray());
    }

    Task<CIMRasterMultidimensionalExtentDefinition> IInternalBasicRasterLayer.GetMultidimensionalExtentAsync()
    {
      return QueuedTask.Run(() => (GetDefinition() as CIMRasterLayer)?.MultidimensionalExtent);
    }

    Task<CIMRasterMultidimensionalDisplayDefinition> IInternalBasicRasterLayer.GetActiveSliceAsync()
    {
      return QueuedTask.Run(() => (GetDefinition() as CIMRasterLayer)?.ActiveSlice);
    }

    string IInternalBasicRasterLayer.GetRangeDimensionName()
    {
      // Synchronous, so the caller must already be on the worker thread.
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return MappingModule.Current.RasterLayerService.QueryRangeDimensionName(ProjectID, Map?.URI, URI);
    }

    object[] IInternalBasicRasterLayer.GetMultidimensionalRasterDimensionValuesRange(string dimensionName)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // Synchronous and on the worker thread only; the service's values are returned as it gives
      // them.
      return MappingModule.Current.RasterLayerService.QueryDimensionValuesRange(ProjectID, Map?.URI, URI, dimensionName);
    }

    IEnumerable<string> IInternalBasicRasterLayer.GetMultidimensionalRasterDimensionValues(string dimensionName)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      // A null answer from the service becomes an empty sequence.
      return MappingModule.Current.RasterLayerService.QueryDimensionValues(ProjectID, Map?.URI, URI, dimensionName) ?? Array.Empty<string>();
    }

    Task IInternalBasicRasterLayer.UpdateMultidimensionalExtentAsync(CIMRasterMultidimensionalExtentDefinition mdimExtentDef)
    {
      return QueuedTask.Run(() => MappingModule.Current.RasterLayerService.UpdateMultidimensionalExtent(ProjectID, Map?.URI, URI, XmlUtil.SerializeCartoXObject(mdimExtentDef)));
    }

    Task IInternalBasicRasterLayer.UpdateMultidimensionalDisplayAsync(CIMRasterMultidimensionalDisplayDefinition mdimDisplayDef, bool activeVariableChanged, bool redrawLayer, bool recreateColorizer)
    {
      // The display definition is serialized to XML and the three flags are passed to the service
      // unchanged.
      return QueuedTask.Run(() => MappingModule.Current.RasterLayerService.UpdateMultidimensionalDisplay(ProjectID, Map?.URI, URI,
        XmlUtil.SerializeCartoXObject(mdimDisplayDef), activeVariableChanged, redrawLayer, recreateColorizer));
    }

    Task IInternalBasicRasterLayer.UpdateMultidimensionalExtentAndDisplayAsync(CIMRasterMultidimensionalExtentDefinition mdimExtentDef, CIMRasterMultidimensionalDisplayDefinition mdimDisplayDef, bool activeVariableChanged)
    {
      return QueuedTask.Run(() =>
      {
        // Both updates run in one worker task: the extent is sent first, then the display, with a
        // redraw requested.
        MappingModule.Current.RasterLayerService.UpdateMultidimensionalExtent(ProjectID, Map?.URI, URI, XmlUtil.SerializeCartoXObject(mdimExtentDef));
        MappingModule.Current.RasterLayerService.UpdateMultidimensionalDisplay(ProjectID, Map?.URI, URI,
          XmlUtil.SerializeCartoXObject(mdimDisplayDef), activeVariableChanged, true);
      });
    }
  }
}
