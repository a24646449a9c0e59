using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The engine's callbacks to the module for labeling, renderers and legends, point cloud and LAS
  /// dataset layers and the oriented imagery viewer; the module's static and inherited members as
  /// the internal contract names them; the state the module's pieces keep and the engine calls
  /// they make through the module.
  /// </summary>
  internal sealed partial class MappingModule
  {
    private static Commands _commands;

    #region State the module's pieces keep

    // The machine's settings as first read (null until read).
    private bool? _isCoordinateSystemsDataInstalled;
    private bool? _debugKeysEnabled;
    private bool? _enableSmartMesh;
    private bool? _isInvaldEventChecksVisible;

    private static IInternalIntelModule _internalIntelModule;
    private InteractiveAnalysisDockPaneViewModel _interactiveAnalysisPaneVM;

    // The fonts of the machine, read once and then shared.
    private readonly List<FontFamilyInfo> _fontFamilyInfo = new List<FontFamilyInfo>();
    private readonly object _fontInfoLock = new object();

    /// <summary>The view of the active map pane (null when the active pane shows no map).</summary>
    private static MapView _activeMapView => ActiveMapView;

    /// <summary>The internal view of the active map pane.</summary>
    internal static MapViewInternal InternalActiveMapViewInternal => ActiveMapViewInternal;

    /// <summary>The current project's maps (null without a project).</summary>
    internal static MapContainer MapContainer => Project.Current?.GetMaps();

    /// <summary>The current project's maps as an item (its count is of its children).</summary>
    internal static IItemInternal InternalMapContainer => MapContainer;

    /// <summary>The layer most recently selected in the active map's contents.</summary>
    internal static Layer MapTOC_MostRecentlySelectedRasterLayer => ActiveTOC?.MostRecentlySelectedLayer;

    #endregion

    #region IInternalMappingModule members that stand static or inherited in the module

    MapViewInternal IInternalMappingModule.ActiveMapView
    {
      get => ActiveMapViewInternal;
      set => ActiveMapViewInternal = value;
    }

    MapTOC IInternalMappingModule.ActiveTOC => ActiveTOC;

    MapViewInternal IInternalMappingModule.GetInternalMapView(MapView mapView) => GetInternalMapView(mapView);

    MapView IInternalMappingModule.GetPublicMapView(MapViewInternal mapView) => GetPublicMapView(mapView);

    Task<(bool, ulong)> IInternalMappingModule.QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortalAsync(string portalUrl, Progressor progressor) =>
      QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortalAsync(portalUrl, progressor);

    Task<bool> IInternalMappingModule.QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortalAsync(NASolveType analysisType, string portalUrl, Progressor progressor) =>
      QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortalAsync(analysisType, portalUrl, progressor);

    Task<bool> IInternalMappingModule.QueryIsCreditConsumingOnNASolveUsingLayerAsync(NetworkAnalystLayer naLayer, Progressor progressor) =>
      QueryIsCreditConsumingOnNASolveUsingLayerAsync(naLayer, progressor);

    Task<(string creditServiceType, long creditNumberArg)> IInternalMappingModule.QueryNASolveCreditEstimatorParamsAsync(NetworkAnalystLayer naLayer, Progressor progressor) =>
      QueryNASolveCreditEstimatorParamsAsync(naLayer, progressor);

    Task<double> IInternalMappingModule.ConvertCreditServiceTypeAndNumericEstimatorArgsToCreditsAsync(string creditsPortalUrl, string creditServiceType, long creditNumberArg) =>
      ConvertCreditServiceTypeAndNumericEstimatorArgsToCreditsAsync(creditsPortalUrl, creditServiceType, creditNumberArg);

    Task<bool> IInternalMappingModule.CanCopyAsync() => CanCopyAsync();

    Task<bool> IInternalMappingModule.CanPasteAsync() => CanPasteAsync();

    Task<bool> IInternalMappingModule.CanCutAsync() => CanCutAsync();

    Task<bool> IInternalMappingModule.CanDeleteAsync() => CanDeleteAsync();

    #endregion

    #region Engine calls the pieces make through the module

    internal Task<bool> CanInteractiveStrechAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => RasterLayerService.CanInteractiveStretch(repositoryID, mapPath, layerPath), progressor);
    }

    /// <summary>The names of the raster layer's custom colorizers.</summary>
    internal static Task<string[]> QueryLayerCustomColorizersAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() => Current.RasterLayerService.QueryLayerCustomColorizers(repositoryID, mapPath, layerPath), progressor);
    }

    /// <summary>The CIM definition of the project's map at the path (null when the engine has none).</summary>
    internal Task<CIMMap> QueryMapDefinitionAsync(int repositoryID, string mapPath)
    {
      return QueuedTask.Run(() =>
      {
        var payloads = MapAuthoringService.QueryMapDefinitions(repositoryID, new[] { mapPath }, CIMPayloadFormat.XML);
        return payloads == null || payloads.Length == 0 ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMMap>(payloads[0]);
      });
    }

    /// <summary>As above, with a progressor for the wait.</summary>
    internal Task<CIMMap> QueryMapDefinitionAsync(int repositoryID, string mapPath, Progressor progressor) =>
      QueuedTask.Run(() => QueryMapDefinition(repositoryID, mapPath), progressor);

    internal Task UpdateMapViewingModeAsync(int repositoryID, string mapPath, MapViewingMode viewingMode)
    {
      return QueuedTask.Run(() => MapAuthoringService.UpdateMapViewingMode(repositoryID, mapPath, viewingMode, null));
    }

    /// <summary>
    /// The engine adds the converted copy of the map to the project; a view of the map being
    /// converted hands over its scale.
    /// </summary>
    internal Task ConvertMapViewAsync(int repositoryID, string mapPath, ConversionType type, MapViewingMode proposedViewingMode)
    {
      var view = ActiveMapViewInternal;
      double scale = view != null && view.MapURI == mapPath ? view.Camera.Scale : 0;
      return QueuedTask.Run(() => MapAuthoringService.ConvertMap(repositoryID, mapPath, type, proposedViewingMode, scale, null));
    }

    /// <summary>Whether the conversion makes a global scene of a map that is no global scene.</summary>
    internal static bool IsConvertingToGlobalScene(Map map, MapViewingMode proposedViewingMode) =>
      map != null && map.DefaultViewingMode != MapViewingMode.SceneGlobal && proposedViewingMode == MapViewingMode.SceneGlobal;

    internal static bool IsConvertingToGlobalScene(CIMMap mapDefinition, MapViewingMode proposedViewingMode) =>
      mapDefinition != null && mapDefinition.DefaultViewingMode != MapViewingMode.SceneGlobal && proposedViewingMode == MapViewingMode.SceneGlobal;

    /// <summary>Whether the spatial reference has a vertical coordinate system that a global scene can't use.</summary>
    internal Task<bool> HasUnsupportedVcsAsync(SpatialReference spatialReference)
    {
      if (spatialReference == null || !spatialReference.HasVcs)
        return Task.FromResult(false);
      return QueuedTask.Run(() => !SpatialReferenceService.CanUseVcsInGlobalScene(spatialReference.VcsWkid, spatialReference.VcsWkt));
    }

    internal static void DisplayUnsupportedVcsInMap()
    {
      if (!FrameworkApplication.TestMode)
        ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ArcGIS.Desktop.Internal.Mapping.LocalResources.ExceptionAndWarningRes.UnsupportedVCSInMap, string.Empty,
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
    }

    internal Task<ICoordinateSystemInfoInterop[]> InternalQueryFactoryCodesAndNamesFromPrjFilesAsync(string[] prjFilePaths, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor)
    {
      return QueuedTask.Run(() => SpatialReferenceService.QueryFactoryCodesAndNamesFromPrjFiles(prjFilePaths, showType, viewingMode), progressor);
    }

    #endregion

    /// <summary>
    /// What the delayed restore of a view's selection works on: the view and its map, the layers
    /// whose selection it restores, the layers made selectable for it, and the view's size and
    /// transform (the query polygon is the view's area in device units).
    /// </summary>
    private sealed partial class DelayedSelectionRestore
    {
      internal MapViewInternal mapView;
      internal Map map;
      internal IEnumerable<Layer> layers;
      internal List<Layer> resetLayers = new List<Layer>();
      internal System.Windows.Size viewSize;
      internal System.Windows.Media.Matrix transform;
    }

    /// <summary>Which layers the restore of a selection sets a selection on.</summary>
    private static class SelectionSupport
    {
      internal static bool LayerSupportsSelection(Layer layer) => layer != null && layer.SupportsSelection;
    }

    private static partial class NAXInteropConverter
    {
      /// <summary>
      /// A network attribute from the engine's interop object; its usage type and units are cast
      /// by number (the enumerations are numbered alike).
      /// </summary>
      internal static ArcGIS.Core.Internal.CIM.NetworkAttribute Convert(IMapTransportationNetworkAttributeInterop interop)
      {
        return new ArcGIS.Core.Internal.CIM.NetworkAttribute()
        {
          Name = interop?.GetName() ?? string.Empty,
          UsageType = (ArcGIS.Core.Internal.CIM.esriNetworkAttributeUsageType)(interop?.GetUsageType() ?? default(MapTransportationNetworkAttributeUsageType)),
          Units = (ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2)(interop?.GetUnits() ?? default(MapTransportationNetworkAttributeUnits)),
          AttributeParameters = interop?.GetParameters()?.Select(parameter => Convert(parameter)).ToArray()
        };
      }

      /// <summary>
      /// A travel mode from the engine's interop object; the output geometry precision is set only
      /// when the travel mode simplifies its output.
      /// </summary>
      internal static NetworkTravelMode Convert(IMapTransportationNetworkTravelModeInterop interop)
      {
        if (interop == null)
          return new NetworkTravelMode();
        interop.GetSimplificationTolerance(out bool useTolerance, out double magnitude, out esriUnits units);
        return new NetworkTravelMode()
        {
          Name = interop.GetName(),
          Type = interop.GetTypeKeyword(),
          Description = interop.GetDescription(),
          ImpedanceAttributeName = interop.GetImpedanceAttributeName(),
          TimeAttributeName = interop.GetTimeAttributeName(),
          DistanceAttributeName = interop.GetDistanceAttributeName(),
          RestrictionAttributeNames = interop.GetRestrictionAttributeNames() ?? Array.Empty<string>(),
          AttributeParameterValues = interop.GetParameterValues()?.Select(value => Convert(value)).ToArray() ?? Array.Empty<NetworkTravelModeParameterValue>(),
          UseHierarchy = interop.GetUseHierarchy(),
          RestrictUTurns = interop.GetAllowedUTurnType(),
          OutputGeometryPrecision = useTolerance ? magnitude : null,
          OutputGeometryPrecisionUnits = units
        };
      }
    }

    #region Finding what a callback names

    /// <summary>Callbacks arrive for every open repository; only those of the current project are taken.</summary>
    private static bool IsCurrentProject(int repositoryID) =>
      Project.Current != null && repositoryID == InternalProjectExtensions.GetID(Project.Current);

    /// <summary>The layer with the path, or else with the engine ID (null when the module holds neither).</summary>
    private Layer FindSyncLayer(int layerID, string layerPath)
    {
      var module = (IInternalMappingModule)this;
      return (string.IsNullOrEmpty(layerPath) ? null : module.GetLayer(layerPath)) ?? (layerID >= 0 ? module.GetLayer(layerID) : null);
    }

    /// <summary>Tells the listeners on the UI thread that the property (the hint) of the members changed.</summary>
    private static void PublishMapMembersChanged(MapMemberEventHint hint, IEnumerable<MapMember> members)
    {
      var changed = members.Where(member => member != null).Distinct().ToList();
      if (changed.Count == 0)
        return;
      ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new[] { hint }, changed)));
    }

    #endregion

    #region _ILabelingServiceCallback

    void _ILabelingServiceCallback.OnLayerLabelClassesChanged(int repositoryID, int layerid, string layerpath, ILabelClassPropertySet[] labelClasses)
    {
      if (IsCurrentProject(repositoryID))
        PublishLabelClassesChanged(FindSyncLayer(layerid, layerpath));
    }

    void _ILabelingServiceCallback.OnLabelClassPropertiesChanged(int repositoryID, string[] layerPaths, string[] labelClassNames, LabelClassProperty[] properties, object[] values)
    {
      if (IsCurrentProject(repositoryID) && layerPaths != null)
        PublishMapMembersChanged(MapMemberEventHint.LabelClasses, layerPaths.Select(layerPath => FindSyncLayer(-1, layerPath)));
      if (IsCurrentProject(repositoryID))
        LabelClassPropertiesChangedEvent.Publish(new LabelClassPropertiesChangedEventArgs(layerPaths, labelClassNames, properties));
    }

    void _ILabelingServiceCallback.OnLabelClassCreated(int repositoryID, int layerid, string layerPath, ILabelClassPropertySet[] labelClasses, string labelClassName)
    {
      if (IsCurrentProject(repositoryID))
        PublishLabelClassesChanged(FindSyncLayer(layerid, layerPath));
    }

    void _ILabelingServiceCallback.OnLabelClassRemoved(int repositoryID, int layerid, string layerPath, string[] labelClassNames)
    {
      if (IsCurrentProject(repositoryID))
        PublishLabelClassesChanged(FindSyncLayer(layerid, layerPath));
    }

    void _ILabelingServiceCallback.OnLabelClassRenamed(int repositoryID, int layerid, string layerPath, string labelClassName, string newLabelClassName)
    {
      if (IsCurrentProject(repositoryID))
        PublishLabelClassesChanged(FindSyncLayer(layerid, layerPath));
    }

    void _ILabelingServiceCallback.OnLabelClassMoved(int repositoryID, int layerid, string layerPath, string[] labelClassNames, int[] insertionIndices)
    {
      if (IsCurrentProject(repositoryID))
        PublishLabelClassesChanged(FindSyncLayer(layerid, layerPath));
    }

    /// <summary>The annotation classes of the layer's feature class changed (their symbols or names): any property of the layer may show it.</summary>
    void _ILabelingServiceCallback.OnAnnotationFeatureClassPropertiesChanged(int repositoryID, int layerID, string annotationLayerPath)
    {
      if (IsCurrentProject(repositoryID))
        PublishMapMembersChanged(MapMemberEventHint.Any, new[] { FindSyncLayer(layerID, annotationLayerPath) });
    }

    #endregion

    #region _IRendererServiceCallback

    void _IRendererServiceCallback.OnLayerRendererChanged(int repositoryID, int layerid, string layerPath, IRendererInterop rendererInterop)
    {
      if (IsCurrentProject(repositoryID))
        PublishMapMembersChanged(MapMemberEventHint.Renderer, new[] { FindSyncLayer(layerid, layerPath) });
    }

    /// <summary>The layer takes the legend the engine drew for it.</summary>
    void _IRendererServiceCallback.OnUpdateLayerLegendChanged(int repositoryID, string layerPath, ILegendGroupInterop[] legendGroups)
    {
      if (!IsCurrentProject(repositoryID))
        return;
      var layer = FindSyncLayer(-1, layerPath);
      if (layer != null)
        ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() => layer.SetLegendGroups(legendGroups));
    }

    bool _IRendererServiceCallback.CheckLegendLoaded(int repositoryID, string layerPath)
    {
      return IsCurrentProject(repositoryID) && FindSyncLayer(-1, layerPath)?.LegendStatus == LegendStatus.Loaded;
    }

    /// <summary>The group layers' symbol layer drawing was rebuilt: their renderers show it.</summary>
    void _IRendererServiceCallback.OnGroupLayersRefreshSld(int repositoryID, string mapPath, string[] groupLayerPaths)
    {
      if (!IsCurrentProject(repositoryID) || groupLayerPaths == null)
        return;
      var map = ((IInternalMappingModule)this).FindMap(mapPath);
      if (map != null)
        PublishMapMembersChanged(MapMemberEventHint.Renderer, groupLayerPaths.Select(groupLayerPath => map.FindLayer(groupLayerPath, true)));
    }

    /// <summary>The symbology pane's contents of the feature layer read the layer's symbols again.</summary>
    void _IRendererServiceCallback.RefreshSymbolPicker_ForFeatureLayer(int repositoryID, string mapPath, string layerPath, string updatedSymbolReferenceXML)
    {
      if (!IsCurrentProject(repositoryID) || !FrameworkApplication.DockPaneManager.IsDockPaneCreated("esri_mapping_symbologyDockPane"))
        return;
      var layer = ((IInternalMappingModule)this).FindMap(mapPath)?.FindLayer(layerPath, true) ?? FindSyncLayer(-1, layerPath);
      if (layer == null)
        return;
      ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
      {
        var symbologyDockPane = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane") as SymbologyDockPaneContentProvider;
        symbologyDockPane?.GetLayerContent(new LayerContentIdentifier(layer))?.Refresh();
      });
    }

    #endregion

    #region IPointCloudLayerSync and _IAnalyst3DLayerServiceCallback

    void IPointCloudLayerSync.OnLayerRendererChanged(int repositoryID, int layerID, string layerPath, ICIMPayload rendererPayload)
    {
      if (IsCurrentProject(repositoryID))
        PublishMapMembersChanged(MapMemberEventHint.Renderer, new[] { FindSyncLayer(layerID, layerPath) });
    }

    /// <summary>The LAS dataset layer takes the changed properties (values[i] is the value of properties[i]).</summary>
    void _IAnalyst3DLayerServiceCallback.OnLasDatasetLayerSelectionPropertiesChanged(int repositoryID, string mapPath, string lasDatasetLayerPath, LayerProperty[] properties, object[] values)
    {
      if (!IsCurrentProject(repositoryID) || properties == null || values == null)
        return;
      var layer = ((IInternalMappingModule)this).FindMap(mapPath)?.FindLayer(lasDatasetLayerPath, true);
      if (layer == null)
        return;
      ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
      {
        for (int i = 0; i < properties.Length && i < values.Length; i++)
          layer.SyncProperty(properties[i], values[i]);
        MapMemberPropertiesChangedEvent.Publish(new MapMemberPropertiesChangedEventArgs(new[] { MapMemberEventHint.Selectability }, new[] { layer }));
      });
    }

    #endregion

    #region IOrientedImagerySync

    // The oriented imagery viewer's state as the engine last handed it over.
    private int _orientedImageryViewerHttpServerPort;
    private string _orientedImageryBestImageJson;
    private string _orientedImageryAdditionalImagesJson;
    private bool _orientedImageryLoadImage;
    private long _orientedImageryBestImageObjectID = -1;
    private double _orientedImageryCameraHeading = double.NaN;
    private MapPoint _orientedImageryImagePoint;
    private string _orientedImageryImagePointType;
    private Geometry _orientedImagerySelectedPoint;
    private bool _orientedImageryRedrawGroundPoint;
    private Geometry _orientedImageryGroundPoint;
    private Geometry _orientedImageryCurrentFootprint;

    /// <summary>The engine's geometry in the spatial reference of the active map (null for no handle).</summary>
    private static Geometry GeometryFromEngine(IntPtr handleToGeometry) =>
      handleToGeometry == IntPtr.Zero ? null : Geometry.GeometryFromAOHandle(handleToGeometry, ActiveMapView?.Map?.SpatialReference);

    /// <summary>The elevation of the active map's ground at the point (NaN when there is no map or no answer).</summary>
    void IOrientedImagerySync.GetSurfaceElevation(IntPtr handleToGeometry, out double surfaceElevation)
    {
      surfaceElevation = double.NaN;
      var map = ActiveMapView?.Map;
      if (map == null || GeometryFromEngine(handleToGeometry) is not MapPoint point)
        return;
      var result = ((IInternalMap)map).GetZsFromSurface(point.X, point.Y, null);
      if (result?.Status == SurfaceZsResultStatus.Ok && result.Geometry is MapPoint surfacePoint)
        surfaceElevation = surfacePoint.Z;
    }

    void IOrientedImagerySync.GetOrientedImageryViewerHttpServerPort(out int serverPort)
    {
      serverPort = _orientedImageryViewerHttpServerPort;
    }

    void IOrientedImagerySync.SetBestAndAdditionalFeatures(string bestImageJString, string additionalImagesJString, bool bLoadImage)
    {
      _orientedImageryBestImageJson = bestImageJString;
      _orientedImageryAdditionalImagesJson = additionalImagesJString;
      _orientedImageryLoadImage = bLoadImage;
    }

    void IOrientedImagerySync.PlotPointOnImage(double imagePointX, double imagePointY, string type)
    {
      _orientedImageryImagePoint = MapPointBuilderEx.CreateMapPoint(imagePointX, imagePointY);
      _orientedImageryImagePointType = type;
    }

    void IOrientedImagerySync.UpdateSelectedPoint(IntPtr handleToGeometry, bool toRedrawGroundPoint)
    {
      _orientedImagerySelectedPoint = GeometryFromEngine(handleToGeometry);
      _orientedImageryRedrawGroundPoint = toRedrawGroundPoint;
    }

    void IOrientedImagerySync.CacheGroundPoint(IntPtr handleToGeometry)
    {
      _orientedImageryGroundPoint = GeometryFromEngine(handleToGeometry);
    }

    /// <summary>Takes the camera heading of the best image when it is a heading (degrees, taken into 0 to 360).</summary>
    void IOrientedImagerySync.ValidateCameraHeadingForBestImage(double cameraHeading)
    {
      if (double.IsNaN(cameraHeading) || double.IsInfinity(cameraHeading))
        return;
      _orientedImageryCameraHeading = ((cameraHeading % 360) + 360) % 360;
    }

    void IOrientedImagerySync.SetCurrentFootprint(IntPtr currentFootprintGeomHandle)
    {
      _orientedImageryCurrentFootprint = GeometryFromEngine(currentFootprintGeomHandle);
    }

    void IOrientedImagerySync.SetBestImageObjectID(long objectID)
    {
      _orientedImageryBestImageObjectID = objectID;
    }

    #endregion
  }
}
