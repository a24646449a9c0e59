/*
 * Exposes mapping operations as static entry points that forward to the instance in Current, and
 * most instance methods wrap one map authoring or renderer service call in QueuedTask.Run with the
 * caller's progressor. CIM objects cross the service boundary as XML strings: they are serialized
 * before the call and deserialized from the returned payload. The location-unit query is the
 * exception to plain forwarding, because it repairs a stored unit with missing fields and writes
 * it back. A few redirects run synchronously on the calling thread. The feature cache entry point
 * filters requests before any work is queued.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Mapping {
  /// <summary>
  /// Programmatic access to elements for Mapping
  /// </summary>
  internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback,
    IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync {

    #region QueryMapLocationUnit. Public Static.  Redirects to Internal.
    /// <summary>
    /// Query Map location unit. Synchronus call.
    /// </summary>
    /// <param name="mapPath">mapPath</param>
    /// <returns>IDisplayUnitInterop</returns>
    internal static IDisplayUnitInterop QueryMapLocationUnit(string mapPath) {
      // Runs synchronously on the caller's thread, unlike most redirects here, so any service
      // round trip and possible write-back happen inline.
      return Current.InternalQueryMapLocationUnit(mapPath);
    }

    /// <summary>
    /// Reads the map's location unit, fills in missing parts from the display unit environment, and
    /// stores the result back only if something changed.
    /// </summary>
    internal IDisplayUnitInterop InternalQueryMapLocationUnit(string mapPath) {
      IDisplayUnitInterop unit = MapAuthoringService.QueryMapLocationUnit(mapPath);
      bool updateLocationUnit = false;
      if (string.IsNullOrEmpty(unit.GetNumericFormatXML())) {
        // The as cast yields null when the unit for this PE code is not a location unit, and then
        // the numeric format stays empty in this step.
        LocationDisplayUnit locationDisplayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(unit.GetPECode(), DisplayUnitType.Location) as LocationDisplayUnit;
        if (locationDisplayUnit != null) {
          unit.SetNumericFormatXML(CartoXSerializer.SerializeObject(locationDisplayUnit.NumericFormat));
          updateLocationUnit = true;
        }
      }
      // A missing PE name or display name replaces the whole unit, including any numeric format
      // filled in just above.
      if (string.IsNullOrEmpty(unit.GetPEName()) || string.IsNullOrEmpty(unit.GetDisplayName())) {
        LocationDisplayUnit locationUnit = DisplayUnitEnvironment.GetEnvironment.LocationUnits.Where(locationUnit => locationUnit.PECode == unit.GetPECode()).FirstOrDefault();
        // With an empty PE name, a match found by code is dropped and the environment default is
        // used; a missing display name alone keeps the matched unit.
        if (string.IsNullOrEmpty(unit.GetPEName()) || locationUnit == null) {
          locationUnit = DisplayUnitEnvironment.GetEnvironment.DefaultLocationUnit;
        }

        // Every field is copied, including the PE code, so the unit can end up with the default
        // unit's code instead of the one stored in the map.
        unit.SetAbbreviationName(locationUnit.AbbreviationName);
        unit.SetDisplayName(locationUnit.DisplayName);
        unit.SetDisplayNamePlural(locationUnit.DisplayNamePlural);
        unit.SetMetersPerUnit(locationUnit.SquareMetersPerUnit);
        unit.SetPECode(locationUnit.PECode);
        unit.SetPEName(locationUnit.PEName);
        unit.SetPrecision(locationUnit.Precision);
        unit.SetNumericFormatXML(CartoXSerializer.SerializeObject(locationUnit.NumericFormat));
        updateLocationUnit = true;
      }
      // A unit that is already complete costs one service read and no write.
      if (updateLocationUnit) {
        // Writes through the service directly rather than InternalUpdateMapLocationUnit, so no
        // MapUnitFormatChangedEvent is published for this repair.
        MapAuthoringService.UpdateMapLocationUnit(mapPath, unit);
      }

      return unit;
    }
    #endregion QueryMapLocationUnit

    #region UpdateMapLocationUnit. Public Static.  Redirects to Internal.
    /// <summary>
    /// Queued variant of the update below; the event is published from inside the queued task.
    /// </summary>
    internal static Task UpdateMapLocationUnitAsync(string mapPath, IDisplayUnitInterop unit, Progressor progressor) {
      return QueuedTask.Run(() => { Current.InternalUpdateMapLocationUnit(mapPath, unit); }, progressor);
    }

    /// <summary>
    /// Synchronous variant that updates and publishes on the calling thread.
    /// </summary>
    internal static void UpdateMapLocationUnit(string mapPath, IDisplayUnitInterop unit) {
      Current.InternalUpdateMapLocationUnit(mapPath, unit);
    }

    internal void InternalUpdateMapLocationUnit(string mapPath, IDisplayUnitInterop unit) {
      // The event is published after the service write, so handlers that query the unit see the
      // new value; it carries the Location kind and the map path.
      MapAuthoringService.UpdateMapLocationUnit(mapPath, unit);
      MapUnitFormatChangedEvent.Publish(new MapUnitFormatChangedEventArgs(MapUnitFormatChanged.Location, mapPath));
    }

    #endregion UpdateMapLocationUnit

    #region CompareCIMObject
    internal static Task<bool> CompareCIMObjectAsync(string cimObjectOne, string cimObjectTwo, Progressor progressor) {
      return Current.InternalCompareCIMObjectAsync(cimObjectOne, cimObjectTwo, progressor);
    }

    internal Task<bool> InternalCompareCIMObjectAsync(string cimObjectOne, string cimObjectTwo, Progressor progressor) {
      // Both CIM objects arrive already serialized; the boolean result comes straight from the
      // service.
      return QueuedTask.Run(() => { return MapAuthoringService.CompareCIMObjects(cimObjectOne, cimObjectTwo); }, progressor);
    }
    #endregion CompareCIMObject

    #region ExportBasemapTool
    internal static Task<IOnlineItemInterop[]> QueryBasemapsFromPortalAsync(Progressor progressor) {     
      return Current.InternalQueryBasemapsFromPortalAsync(progressor);      
    }

    internal Task<IOnlineItemInterop[]> InternalQueryBasemapsFromPortalAsync(Progressor progressor) {
      // Returns the service's online item array unchanged, with no filtering or null handling
      // here.
      return QueuedTask.Run(() => { return MapAuthoringService.QueryBasemapsFromPortal(); }, progressor);
    }

    internal static Task<string> QueryItemDataFromOnlineItemAsync(string itemID, Progressor progressor) { 
      return Current.InternalQueryItemDataFromOnlineItemAsync(itemID, progressor);
    }

    internal Task<string> InternalQueryItemDataFromOnlineItemAsync(string itemID, Progressor progressor) {
      return QueuedTask.Run(() => { return MapAuthoringService.QueryItemDataFromOnlineItem(itemID); }, progressor);
    }

    /// <summary>
    /// Despite its name, this runs synchronously and returns nothing to await.
    /// </summary>
    internal static void DeleteBasemapItemsFromCacheAsync(string key) {
      Current.InternalDeleteBasemapItemsFromCacheAsync(key);
    }

    internal void InternalDeleteBasemapItemsFromCacheAsync(string key) {
      // Any exception from the service is caught and discarded, so callers cannot tell whether the
      // cache entries were removed.
      try {
        MapAuthoringService.DeleteBasemapItemsFromCacheAsync(key);
      }
      catch { return; }
    }
    #endregion ExportBasemapTool

    #region ItemProperty_Legacy

    internal static Task<CIMRenderer> ConvertSimpleLayerRendererAsync(
    int repositoryID,
    string mapPath,
    string layerPath,
    double scale) {
      return Current.InternalConvertSimpleLayerRendererAsync(repositoryID, mapPath, layerPath, scale);
    }

    internal Task<CIMRenderer> InternalConvertSimpleLayerRendererAsync(
    int repositoryID,
    string mapPath,
    string layerPath,
    double scale) {

      // No progressor is passed here, so QueuedTask.Run runs with its default. The service payload
      // is turned into a CIMRenderer by the core payload utility.
      return QueuedTask.Run(() => {
        var payload = Current.RendererService.ConvertSimpleLayerRenderer(repositoryID, mapPath, layerPath, scale);
        var renderer = InternalCoreModule.CIMPayloadUtil.Deserialize<CIMRenderer>(payload);
        return renderer;
      });
    }
    #endregion

    #region GenerateStyleItemPreview_Legacy
    internal static Task<Tuple<CIMSymbolReference, IPreviewBufferInterop>>
      CreateBackgroundSymbolWithPreviewAsync(
      int repositoryID,
      string mapPath,
      string layerPath,
      bool useRealWorldSymbolSize,
      string symbolLayerName,
      double scale,
      double transparency,
      Progressor progressor) {
      return Current.InternalCreateBackgroundSymbolWithPreviewAsync
        (repositoryID, mapPath, layerPath, useRealWorldSymbolSize, symbolLayerName, scale, transparency, progressor);
    }

    internal Task<Tuple<CIMSymbolReference, IPreviewBufferInterop>>
      InternalCreateBackgroundSymbolWithPreviewAsync(
      int repositoryID,
      string mapPath,
      string layerPath,
      bool useRealWorldSymbolSize,
      string symbolLayerName,
      double scale,
      double transparency,
      Progressor progressor) {

      // Builds the background symbol in the renderer service, sizes a preview patch for it,
      // renders the preview, and returns both the symbol reference and the buffer.
      return QueuedTask.Run(() => {
        var symbolRefXml = Current.RendererService.CreateBackgroundSymbol(
                                                 repositoryID,
                                                 mapPath,
                                                 layerPath,
                                                 useRealWorldSymbolSize, scale);

        // An empty symbol gives a null task result rather than a tuple.
        if (string.IsNullOrEmpty(symbolRefXml))
          return null;

        // Item1 is the patch width and Item2 the height, both derived from the symbol XML using
        // the default patch shape.
        var size = SymbolizerUtils.QuerySymbolPatchSize(symbolRefXml, useRealWorldSymbolSize, PatchShape.Default, null);

        var width = size.Item1;
        var height = size.Item2;

        // Deserialization can produce null, which is checked before any symbol layers are renamed.
        var symbolReference = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMSymbolReference>(symbolRefXml, false);

        // The preview is rendered from the XML before the layers are renamed, so the new name
        // shows only in the returned reference.
        var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolRefXml,
          new PatchShapeArgs { patchHeight = height, patchWidth = width }, null, false, transparency);
        //symbloLayer name
        if (symbolReference != null && !string.IsNullOrEmpty(symbolLayerName)) {
          // Only multilayer symbols are renamed, and every one of their symbol layers gets the
          // same name; other symbol types pass through unchanged.
          var multiSymbol = symbolReference.Symbol as ArcGIS.Core.CIM.CIMMultiLayerSymbol;
          if (multiSymbol != null) {
            foreach (var sl in multiSymbol.SymbolLayers) {
              sl.Name = symbolLayerName;
            }
          }
        }

        // The tuple can hold a null reference next to a valid preview buffer when deserialization
        // failed.
        return new Tuple<ArcGIS.Core.CIM.CIMSymbolReference, IPreviewBufferInterop>(symbolReference, buffer);
      }, progressor);
    }
    #endregion GenerateStyleItemPreview_Legacy

    #region generate preview image
    internal static Task<SimpleSymbolCreatedArgs>
           CreateSimpleSymbolWithPreviewAsync(
           int repositoryID,
           string mapPath,
           string layerPath,
           mitaDorType shapeType,
           object colorRampOrColor,
           bool useRealWorldSymbolSize,
           double scale,
           bool setSldID,
           PatchShape patchShape,
           CIMLegendPatch legendPatch,
           bool scaleSymbolsProportionally,
           Progressor progressor) {
      return Current.InternalCreateSimpleSymbolWithPreviewAsync(
                                           repositoryID,
                                           mapPath,
                                           layerPath,
                                           shapeType,
                                           colorRampOrColor,
                                           useRealWorldSymbolSize,
                                           scale,
                                           setSldID,
                                           patchShape,
                                           legendPatch,
                                           scaleSymbolsProportionally,
                                           progressor);
    }

    internal Task<SimpleSymbolCreatedArgs>
    InternalCreateSimpleSymbolWithPreviewAsync(
    int repositoryID,
    string mapPath,
    string layerPath,
    mitaDorType shapeType,
    object colorRampOrColor,
    bool useRealWorldSymbolSize,
    double scale,
    bool setSldID,
    PatchShape patchShape,
    CIMLegendPatch legendPatch,
    bool scaleSymbolsProportionally,
    Progressor progressor) {
      return
      QueuedTask.Run(() => {

        // A null ramp or color is passed to the service as a null string; otherwise it is
        // serialized to CartoX XML.
        string ramp = null;
        if (colorRampOrColor != null) {
          ramp = CartoXSerializer.SerializeObject(colorRampOrColor);
        }

        // The shape type crosses as its integer value and the legend patch as XML. The payload is
        // a property set read by key below.
        var payload = Current.RendererService.CreateSimpleSymbol(
                             repositoryID,
                             mapPath,
                             layerPath,
                             (int)shapeType,
                             ramp,
                             useRealWorldSymbolSize,
                             scale,
                             setSldID,
                             patchShape,
                             InternalCoreModule.CIMPayloadUtil.Serialize(legendPatch, CIMPayloadFormat.XML),
                             scaleSymbolsProportionally);

        // The method returns null at three points: when there is no payload, no symbol XML, or no
        // image buffer.
        if (payload == null)
          return null;

        // Convert.ToString turns a missing value into an empty string, which the next check
        // rejects.
        var symbolRefXml = Convert.ToString(payload.GetValue("SymbolReference"));

        if (string.IsNullOrEmpty(symbolRefXml))
          return null;

        var imageInteropObj = payload.GetValue("ImageInterop") as IImageBufferInterop;

        if (imageInteropObj == null)
          return null;

        // The SLD and group layer definition strings come as before and after pairs; missing keys
        // become empty strings, not null.
        return new SimpleSymbolCreatedArgs() {
          symbolReferenceXML = symbolRefXml,
          ImageBufferInterop = imageInteropObj,
          symbolRef = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.CIM.CIMSymbolReference>(symbolRefXml, false),
          oldSldXML = Convert.ToString(payload.GetValue("OldSldXML")),
          newSldXML = Convert.ToString(payload.GetValue("UpdatedSldXML")),
          oldGroupLayerDefXML = Convert.ToString(payload.GetValue("OldGroupLayerDef")),
          newGroupLayerDefXML = Convert.ToString(payload.GetValue("UpdatedGroupLayerDef"))
        };
      }, progressor);
    }

    internal static Task<IPreviewBufferInterop> GeneratePreviewBufferFromSymbol(ArcGIS.Core.CIM.CIMSymbolReference symbolReference, PatchShapeArgs patchShapeArgs, bool rwu, ColorManagementSettings colorMgmt, double transparency, Progressor progressor) {
      // The cast reaches the IInternalMappingModule implementation of the preview method; no work
      // is queued here.
      return (Current as IInternalMappingModule).InternalGeneratePreviewBufferFromSymbol(symbolReference, patchShapeArgs, rwu, colorMgmt, transparency, progressor);
    }
    #endregion

    #region Feature Cache
    /// <summary>
    /// Filters out requests that should not fill the cache and returns a completed task for them,
    /// so callers can always await the result.
    /// </summary>
    internal static Task FillFeatureCache(MapViewInternal mapView, bool manual, bool showNotification) {

      if (mapView?.Map == null) {
        return Task.CompletedTask;
      }

      // Only the active map view may fill the cache; requests for any other view are ignored.
      var vm = ActiveMapViewInternal;
      if (mapView != vm) {
        return Task.CompletedTask;
      }

      // A manual request bypasses the map's auto-fill setting; for automatic requests, a null
      // setting counts as off.
      if (!manual) {
        if (mapView.Map?.AutoFillFeatureCache != true) {
          return Task.CompletedTask;
        }
      }

      return Current.InternalFillFeatureCache(mapView, manual, showNotification);
    }

    internal Task InternalFillFeatureCache(MapViewInternal mapView, bool manual, bool showNotification) {
      // The null check is repeated because this instance method can be called without going
      // through the static filter.
      if (mapView == null) {
        return Task.CompletedTask;
      }

      // The viewer ID and scale are read before queuing, so the task uses values captured on the
      // calling thread. A view with no scale sends -1.
      int viewerID = mapView.ViewerID;
      double scale = mapView.MapScale?.Value ?? -1;
      return QueuedTask.Run(() => {
        try {
          // The project ID is read inside the queued task, not when the request is made.
          MapAuthoringService.FillFeatureCache(Project.Current.GetID(), viewerID, scale, manual, showNotification);
        }
        catch (Exception ex) {
          Trace.WriteLine("InternalFillFeatureCache failed");
          Trace.WriteLine(ex.Message);
        }
      }, Progressor.None);
    }
    #endregion

    #region QueryColorsFromColorRamp
    internal static Task<CIMColor[]> QueryColorsFromColorRampAsync(CIMColorRamp colorRamp, int count, Progressor progressor) {
      return Current.InternalQueryColorsFromColorRampAsync(colorRamp, count, progressor);
    }

    internal Task<CIMColor[]> InternalQueryColorsFromColorRampAsync(CIMColorRamp colorRamp, int count, Progressor progressor) {
      return QueuedTask.Run(() => {
        // A null ramp returns null without calling the service; an empty service result also gives
        // null.
        if (colorRamp == null)
          return null;

        // The ramp goes to the service as XML, and count is passed through unchecked.
        var colorRampXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(colorRamp);

        var colorXMLString = MapAuthoringService.GetColorsFromColorRamp(colorRampXml, count);

        if (string.IsNullOrEmpty(colorXMLString))
          return null;

        return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMColor[]>(colorXMLString, false);
      }, progressor);
    }
    #endregion QueryColorsFromColorRamp

    #region RefreshKML
    internal static Task RefreshKML(KMLLayer layer, Progressor progressor) {
      return Current.InternalRefreshKML(layer, progressor);
    }

    internal Task InternalRefreshKML(KMLLayer layer, Progressor progressor) {
      return QueuedTask.Run(() => {
        // The layer is identified by project ID, map URI and layer URI, so both layer and
        // layer.Map must be non-null when the task runs.
        MapAuthoringService.RefreshKML(layer.ProjectID, layer.Map.URI, layer.URI);
      }, progressor);
    }
    #endregion RefreshKML

    #region ENC
    // Convert sublayers to feature layers
    internal static Task FeatureLayerFromENCSublayer(ENCSubLayer[] layers, Progressor progressor) {
      return Current.InternalFeatureLayerFromENCSublayer(layers, progressor);
    }

    /// <summary>
    /// The paths are collected on the calling thread. The repository and map come from the last
    /// sublayer, so sublayers from different maps are all sent under that one map. An empty array
    /// sends repository 0, an empty map path and no layer paths.
    /// </summary>
    internal Task InternalFeatureLayerFromENCSublayer(ENCSubLayer[] layers, Progressor progressor) {
      int repositoryID = 0;
      string mapPath = string.Empty;
      string[] layerPaths = new string[layers.Length];
      for (int i = 0; i < layers.Length; i++) {
        ENCSubLayer subLayer = layers[i];
        repositoryID = subLayer.ProjectID;
        mapPath = subLayer.Map.URI;
        layerPaths[i] = subLayer.URI;
      }

      return QueuedTask.Run(() => {
        MapAuthoringService.FeatureLayerFromENCSublayer(repositoryID, mapPath, layerPaths);
      }, progressor);
    }

    internal static Task StandaloneTableFromENCSubtable(ENCSubTable[] tables, Progressor progressor) {
      return Current.InternalStandaloneTableFromENCSubtable(tables, progressor);
    }

    /// <summary>
    /// Follows the same pattern as the sublayer conversion: one repository and map taken from the
    /// last table, with paths in array order.
    /// </summary>
    internal Task InternalStandaloneTableFromENCSubtable(ENCSubTable[] tables, Progressor progressor) {
      int repositoryID = 0;
      string mapPath = string.Empty;
      string[] tablePaths = new string[tables.Length];
      for (int i = 0; i < tables.Length; i++) {
        ENCSubTable subTable = tables[i];
        repositoryID = subTable.ProjectID;
        mapPath = subTable.Map.URI;
        tablePaths[i] = subTable.URI;
      }

      return QueuedTask.Run(() => {
        MapAuthoringService.StandaloneTableFromENCSubtable(repositoryID, mapPath, tablePaths);
      }, progressor);
    }
    #endregion ENC

    #region The Impersonators
    internal static Task<INativePropertySet> QueryLayerDisplayFilters(int repositoryID, string layerPath, Progressor progressor) {
      // Has no instance counterpart and reads Current.MapAuthoringService inside the queued task.
      return QueuedTask.Run(() => { return Current.MapAuthoringService.QueryLayerDisplayFilters(repositoryID, layerPath); }, progressor);
    }

    internal static Task UpdateLayerDisplayFilters(int repositoryID, string[] mapPaths, string[] layerPaths, bool[] enableDisplayFilters, ArcGIS.Core.CIM.CIMDisplayFilter[][] displayFilters, bool[] isScaleBased, string[] activeFilters, string[] refreshIdentifiers, Progressor progressor) {
      return Current.InternalUpdateLayerDisplayFilters(repositoryID, mapPaths, layerPaths, enableDisplayFilters, displayFilters, isScaleBased, activeFilters, refreshIdentifiers, progressor);
    }

    internal Task InternalUpdateLayerDisplayFilters(int repositoryID, string[] mapPaths, string[] layerPaths, bool[] enableDisplayFilters, ArcGIS.Core.CIM.CIMDisplayFilter[][] displayFilters, bool[] isScaleBased, string[] activeFilters, string[] refreshIdentifiers, Progressor progressor) {

      return QueuedTask.Run(() => {
        // Each layer's filter array becomes one XML string at the same index, so the arrays handed
        // to the service stay parallel by position.
        var xmlDisplayFilters = new string[displayFilters.Length];
        for (var i = 0; i < displayFilters.Length; i++)
          xmlDisplayFilters[i] = CartoXSerializer.SerializeObject(displayFilters[i]);
        // Apart from the serialized filters, every other array is passed unchanged; their lengths
        // are not checked against each other here.
        MapAuthoringService.UpdateLayerDisplayFilters(repositoryID, mapPaths, layerPaths, enableDisplayFilters, xmlDisplayFilters, isScaleBased, activeFilters, refreshIdentifiers);
      }, progressor);
    }

    internal static Task UpdateVisualVariableLegendHeading(int repositoryID, string mapPath, string layerPath, string updatedHeading, int visualVariableLegendGroupIndex, string identifier, RendererTarget target, Progressor progressor) {
      return Current.InternalUpdateVisualVariableLegendHeading(repositoryID, mapPath, layerPath, updatedHeading, visualVariableLegendGroupIndex, identifier, target, progressor);
    }

    internal Task InternalUpdateVisualVariableLegendHeading(int repositoryID, string mapPath, string layerPath, string heading, int visualVariableLegendGroupIndex, string identifier, RendererTarget target, Progressor progressor) {
      return QueuedTask.Run(() => {
        // Passes the values through unchanged. The group index selects which visual variable
        // legend heading the service changes.
        MapAuthoringService.UpdateLayerVisualVariableLegendHeading(repositoryID, mapPath, layerPath, heading, visualVariableLegendGroupIndex, identifier, target);
      }, progressor);
    }

    internal static Task UpdateLegendHeading(int repositoryID, string mapPath, string layerPath, string heading, string identifier, RendererTarget target, Progressor progressor) {
      return Current.InternalUpdateLegendHeading(repositoryID, mapPath, layerPath, heading, identifier, target, progressor);
    }

    internal Task InternalUpdateLegendHeading(int repositoryID, string mapPath, string layerPath, string heading, string identifier, RendererTarget target, Progressor progressor) {
      return QueuedTask.Run(() => {
        MapAuthoringService.UpdateLayerLegendHeading(repositoryID, mapPath, layerPath, heading, identifier, target);
      }, progressor);
    }



    internal static Task<ArcGIS.Core.CIM.CIMSymbolReference> UpdateUseRealWorldSymbolSizesFlag(string symbolXml, bool useRealWorldUnits, Progressor progressor) {
      // The instance method takes the flag before the XML, so the arguments are swapped on purpose
      // in this call.
      return Current.InternalUpdateUseRealWorldSymbolSizesFlag(useRealWorldUnits, symbolXml, progressor);
    }

    internal Task<ArcGIS.Core.CIM.CIMSymbolReference> InternalUpdateUseRealWorldSymbolSizesFlag(bool useRealWorldUnits, string symbolXml, Progressor progressor) {
      // An empty symbol returns a completed null task without queuing any work.
      if (string.IsNullOrEmpty(symbolXml))
        return Task.FromResult<ArcGIS.Core.CIM.CIMSymbolReference>(null);

      return QueuedTask.Run(() => {
        // The current map scale for symbols is supplied so the service can convert sizes when the
        // real-world units flag changes.
        var xml = MapAuthoringService.UpdateUseRealWorldSymbolSizesFlag(symbolXml, useRealWorldUnits, SymbolizerUtils.GetMapScaleForSymbol());
        if (string.IsNullOrEmpty(xml))
          return null;
        return ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMSymbolReference>(xml, false);
      }, progressor);
    }

    internal static Task UpdateRendererFieldExpressionTitle(int repositoryID, string mapPath, string layerPath, string expressionTitle, bool bivariateFieldOne, string identifier, RendererTarget target, Progressor progressor) {
      return Current.InternalUpdateRendererFieldExpressionTitle(repositoryID, mapPath, layerPath, expressionTitle, bivariateFieldOne, identifier, target, progressor);
    }

    internal Task InternalUpdateRendererFieldExpressionTitle(int repositoryID, string mapPath, string layerPath, string expressionTitle, bool bivariateFieldOne, string identifier, RendererTarget target, Progressor progressor) {
      return QueuedTask.Run(() => {
        // The bivariateFieldOne flag is passed through to the service alongside the title,
        // identifier and target.
        MapAuthoringService.UpdateLayerRendererExpressionTitle(repositoryID, mapPath, layerPath, expressionTitle, bivariateFieldOne, identifier, target);
      }, progressor);
    }
    #endregion The Impersonators
  }
}
