using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Module Functions for Mapping / Compilation
	/// </summary>
	public partial interface IInternalMappingModule
	{
		#region Core

		Task<IVerticalCoordinateSystemInterop> QueryVerticalCoordinateSystemInfoAsync(int factoryCode, string wkt, Progressor progressor);

		/// <summary>
		/// Returns two strings and the font's variations as one tuple. Callers read the items by
		/// position because the tuple elements carry no names.
		/// </summary>
		Task<Tuple<string, string, CIMFontVariation[]>> ConvertFontToCIMFormat(string fontName, FontType fontType);

		/// <summary>
		/// The three input arrays are matched by position, one family, style name and font type per
		/// entry. The result returns one array per kind, so font variations come back as a jagged
		/// array, with one inner array per font.
		/// </summary>
		Task<Tuple<string[], string[], CIMFontVariation[][]>> ConvertFontStyleToCIMFormat(string[] fontFamilyNames, string[] fontStyleNames, FontType[] fontTypes, string fontStyle);

		/// <summary>
		/// The overload with wkt also takes a factory code. Both return a pair of property sets.
		/// </summary>
		Task<Tuple<INativePropertySet, INativePropertySet>> QuerySpatialReferenceAsync(int wkid);

		Task<Tuple<INativePropertySet, INativePropertySet>> QuerySpatialReferenceAsync(int wkid, string wkt);

		Task<INativePropertySet> QueryAllLayerSpatialReferenceAsync(int projectId, string mapPath, CoordSystemShowType showType, MapViewingMode viewingMode, Progressor progressor);

		Task<ICoordinateSystemInfoInterop> QueryLayerSpatialReferenceAsync(int projectId, string mapPath, string layerPath, CoordSystemShowType showType, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor);

		Task<string> QueryNameFromFactoryCodeAsync(int factoryCode, string wkt, Progressor progressor);

		#endregion

		#region Selection

		/// <summary>
		/// Method to select all features in the current layer
		/// </summary>
		void SelectAllLayerSelection();

		/// <summary>
		/// Switch the current selection tool for layers
		/// </summary>
		void SwitchLayerSelection();

		/// <summary>
		/// Switch the current selection tool for standalone tables
		/// </summary>
		void SwitchStandaloneTableSelection();

		/// <summary>
		/// The ModuleSettings object which manages most of the settings for the module
		/// This does not need to be directly called, since Bindings take care of syncing it dynamically
		/// </summary>
		SelectionSettings SelectionSettings { get; }

		IInternalCatalogFindManager CatalogFindManager { get; }

		IInternalMapFindManager MapFindManager { get; }

		/// <summary>
		/// The tool id of the last tool used to select a feature or features
		/// </summary>
		string LastSelectionTool { get; set; }

		/// <summary>
		/// Gets the last selection type
		/// </summary>
		SelectionType LastSelectionType { get; }

		#endregion

		#region Map

		MapViewInternal ActiveMapView { get; set; }

		MapViewInternal GetInternalMapView(MapView mapView);

		MapView GetPublicMapView(MapViewInternal mapView);

		IList<MapViewInternal> GetMapViews(Map map);

		IList<IMapPane> GetMapPanes(Map map);

		MapTOC ActiveTOC { get; }

		SketchGeometryType GetSketchTypeByTool(string id);

		/// <summary>
		/// The optional arguments default to null custom data, an empty page id and a visible Apply
		/// button. The same pattern repeats in the properties dialogs below.
		/// </summary>
		Task<bool> ShowMapProperties(List<Map> maps, object[] customData = null, string defaultPageID = "", bool showApply = true);

		Task<bool> ShowLayerProperties(List<Layer> layers, object[] customData = null, string defaultPageID = "", bool showApply = true);

		#region Catalog Find View

		/// <summary>
		/// Unlike the layer and map dialogs, this one exposes no showApply choice. Page id still
		/// defaults to empty.
		/// </summary>
		Task<bool> ShowFindProviderProperties(string itemTypeID, List<FindProvider> findProviders, object[] customData = null, string pageID = "");

		Task<bool> ShowLocatorViewProperties(string itemTypeID, FindProvider findProvider, string pageID = "");

		#endregion

		Task<bool> ShowStandaloneTableProperties(List<StandaloneTable> standaloneTables, object[] customData = null, string defaultPageID = "");

		Task<bool> ShowStandaloneVideoProperties(List<StandaloneVideo> standaloneVideos, object[] customData = null, string pageID = "");
		Task<bool> ShowLinkChartProperties(List<LinkChart> linkCharts, object[] customData = null, string pageID = "");
		Task<bool> ShowTimelineProperties(List<Timeline> timelines, object[] customData = null, string pageID = "");
		/// <summary>
		/// The link chart list and entity list are separate parameters, so the entities are not
		/// tied to a chart through the signature.
		/// </summary>
		Task<bool> ShowLinkChartEntityProperties(List<LinkChart> linkChart, List<LinkChartEntity> nodeSets, object[] customData = null, string pageID = "");
		Task<bool> ShowTimelineLayerProperties(List<Timeline> timelines, List<TimelineLayer> timelineLayers, object[] customData = null, string pageID = "");
		Task<bool> ShowTimelineSwimlaneProperties(List<Timeline> timelines, List<TimelineSwimlane> timelineSwimlanes, object[] customData = null, string pageID = "");
		Task<bool> ShowLinkChartRelationshipProperties(List<LinkChart> linkChart, List<LinkChartRelationship> linkSets, object[] customData = null, string pageID = "");
		/// <summary>
		/// target defaults to RendererTarget.Default.
		/// </summary>
		Task ShowSymbolPickerInSymbologyPane(FeatureLayer selectedLayer, LegendClass selectedLegendClass, RendererTarget target = RendererTarget.Default);
		Task UpdateRendererAsync(int repositoryID, string mapPath, string layerPath, ICIMPayload updatedRendererPayload, string identifier, RendererTarget target, Progressor progressor = null);
		Task<CIMSymbolReference> CreateSimpleSymbolAsync(int repositoryID, string mapPath, string layerPath, ArcGIS.Core.CIM.mitaDorType shapeType, Object colorRampOrColor, bool useRealWorldSymbolSize, double scale, ArcGIS.Core.CIM.PatchShape patchShape, CIMLegendPatch legendPatch, Progressor progressor);
		/// <summary>
		/// The patch shape defaults to default(PatchShape) and the custom legend patch to null, so
		/// callers may leave both out.
		/// </summary>
		Task<(int Width, int Height)> QuerySymbolPatchSizeAsync(string symbolReferenceXML, bool vbRWU, Progressor progressor, PatchShape patchShape = default, CIMLegendPatch customLegendPatch = null);
		Task<INativePropertySet> QueryLayerDatasourcePropertiesAsync(int repositoryID, string layerPath, Progressor progressor);
		/// <summary>
		/// This overload and the XML one below take parallel arrays: map path, layer path,
		/// definition and redraw flag for each layer, matched by index.
		/// </summary>
		Task UpdateLayerDefinitionsAsync(int repositoryID, string[] mapPaths, string[] layerPaths, CIMBaseLayer[] layers, bool[] redrawLayerFlags, Progressor progressor);
		/// <summary>
		/// Same shape as the overload above, but each layer definition is given as XML text instead
		/// of a CIMBaseLayer object.
		/// </summary>
		Task UpdateLayerDefinitionsAsync(int repositoryID, string[] mapPaths, string[] layerPaths, string[] layerXMLs, bool[] redrawLayerFlags, Progressor progressor);
		Task<string> AnalyzeRepresentationAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);
		Task<Tuple<ICIMPayload, ICIMPayload, ICIMPayload>> ConvertRepresentationToUniqueValueAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);
		/// <summary>
		/// The group, class and visibility arrays are matched by index, so each triple names one
		/// unique-value class and its new visibility.
		/// </summary>
		Task UpdateLayerUniqueValueClassIsVisible(int repositoryID, string mapPath, string layerPath, int[] groupIndices, int[] classIndices, bool[] isVisible, string identifier, RendererTarget target, Progressor progressor);
		/// <summary>
		/// The map paths, CIM maps and update hints are matched by index, one entry per map.
		/// </summary>
		Task UpdateMapDefinitionsAsync(int repositoryID, string[] mapPaths, CIMMap[] maps, MapUpdateHint[] mapUpdateHints, Progressor progressor);
		Task<string> QueryLayerSymbolAsync(int repositoryID, string mapPath, string layerPath, int groupIndex, int classIndex, int symbolIndex, RendererTarget target, Progressor progressor = null);
		Task UpdateLayerSymbolAsync(int repositoryID, string mapPath, string layerPath, int legendGroupIndex, int legendClassIndex, int symbolIndex, string symbolXml, string identifier, RendererTarget target, Progressor progressor = null);
		Task<IClassBreakResultInterop> QuerySurfaceLayerClassBreaksAsync(int projectID, string mapPath, string layerPath, string method, int suggestedBreakCount, int sampleSize, double intervalSize, double symbolSize, string symbolTemplate, string colorRamp, int rendererIndex, Progressor progressor);
		Task<bool> QueryHasAttributeTableAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);
		Task<CIMDataConnection> QueryLayerDataConnectionAsync(int repositoryID, string layerPath, Progressor progressor = null);
		string QueryWorkspaceFromDataConnection(CIMDataConnection dataConnection);
		Task<string> QueryWorkspaceFromDataConnectionAsync(CIMDataConnection dataConnection, Progressor progressor = null);
		Task<string> QueryDatasetNameFromDataConnectionAsync(CIMDataConnection dataConnection, Progressor progressor = null);
		Task<string> QueryDisplayTableDefinitionFromLayerAsync(int projectID, string layerPath, Progressor progressor);
		Task<(CIMRelateInfoBase[], CIMDatabaseRelateInfo[])> QueryRelationshipClassesFromLayerAsync(int projectID, string layerPath, Progressor progressor = null);
		Task<(CIMRelateInfoBase[], CIMDatabaseRelateInfo[])> QueryRelationshipClassesFromStandaloneTableAsync(int projectID, string tablePath, Progressor progressor = null);
		Task<Tuple<CIMDatabaseRelateInfo[], INativePropertySet>> QueryDatabaseRelateInfoFromLayerAsync(int projectID, string layerPath, Progressor progressor);
		Task<Tuple<CIMDatabaseRelateInfo[], INativePropertySet>> QueryDatabaseRelateInfoFromStandaloneTableAsync(int projectID, string tablePath, Progressor progressor);

		#region Create View

		MapViewInternal CreateMapView(int projectID, Map map, CIMMapView cimMapView);

		/// <summary>
		/// The overload without isEmbedded leaves the embedding choice to the implementation.
		/// </summary>
		MapViewInternal CreateMapView(int projectID, Map map, CIMMapView cimMapView, bool isEmbedded);
		/// <summary>
		/// This overload takes a MapType instead of an existing Map.
		/// </summary>
		MapViewInternal CreateMapView(int projectID, CIMMapView cimMapView, MapType mapType);

		/// <summary>
		/// The parent and sub view ids let a presentation view be placed under an existing view.
		/// </summary>
		MapViewInternal CreatePresentationView(int projectID, Map map, CIMMapView cimMapView, int parentViewID, int subViewID);

		/// <summary>The presentation's own view (no parent view).</summary>
		MapViewInternal CreatePresentationView(int projectID, Map map, CIMMapView cimMapView) => CreatePresentationView(projectID, map, cimMapView, -1, -1);

		MapViewInternal CreateTimelineView(int projectID, Map map, CIMMapView cimMapView);

		#endregion

		#region Internal

		MapProjectItem GetProjectItemForMap(Map map);

		MapMembertItem GetMapMembertItemForLayer(Layer layer);

		#endregion

		#region Open

		/// <summary>
		/// Opens a standalone table by path
		/// </summary>
		Task<StandaloneTable> GetStandaloneTableAsync(int projectId, string mapPath, string tablePath);

		Task<StandaloneVideo> GetStandaloneVideoAsync(int projectId, string mapPath, string videoPath);

		Task<LinkChart> GetLinkChartAsync(int projectId, string mapPath, string linkChartPath);
		Task<Timeline> GetTimelineAsync(int projectId, string mapPath, string timelinePath);

		/// <summary>
		/// Opens a Layer by path
		/// </summary>
		Task<Layer> GetLayerAsync(int projectId, string mapPath, string layerPath, bool loadLayer);

		Task<MapMember> GetMapMemberAsync(string memberURI);
		MapMember GetMapMember(string memberURI);
		/// <summary>
		/// Kept apart from GetMapMember. As the name suggests, it can also yield a transient member
		/// for the URI.
		/// </summary>
		MapMember GetMapMemberOrTransient(string memberURI);

		/// <summary>
		/// Takes a Layer and returns a Layer, so callers pass the mosaic-related layer, not its
		/// parent MosaicLayer.
		/// </summary>
		Layer GetSelectableMosaicSubLayer(Layer layer);
		bool  DoesMosaicSubLayerHasSelection(Layer layer);

		/// <summary>
		/// Goes the other way from GetSelectableMosaicSubLayer, from a sub layer to its
		/// MosaicLayer.
		/// </summary>
		MosaicLayer GetMosaicSubLayerParent(Layer layer);

		Task<ArcGIS.Core.Data.Table> GetImageCatalogAsync(Layer layer);

		#endregion

		#region Selected MapMembers

		HybridLayerWrapper GetMostRecentlySelectedHybridLayerWrapped();

		#endregion

		#endregion

		#region Find / Query

		/// <summary>
		/// FindMap, GetMapAsync and GetMap all look up by path. The async form is for callers that
		/// must not block.
		/// </summary>
		Map FindMap(string mapPath);
		Task<Map> GetMapAsync(string mapPath);

		Map GetMap(string mapPath);

		/// <summary>
		/// Overloaded by id and by path. An int argument always selects the id lookup.
		/// </summary>
		Layer GetLayer(int layerID);

		Layer GetLayer(string layerPath);

		#region Standalone Tables

		StandaloneTable GetStandaloneTable(int tableID);

		StandaloneTable GetStandaloneTable(string tablePath);

		StandaloneVideo GetStandaloneVideo(string videoPath);
		#endregion

		#region Selected MapMembers

		List<MapMember> GetSelectedMapMembers();

		Task<LocationDisplayUnit> QueryMapLocationDisplayUnit(string mapPath, Progressor progressor);

		Task<LinearDisplayUnit> QueryMapElevationDisplayUnit(string mapPath, Progressor progressor);

		#endregion

		#endregion

		#region Map View Control Functionality

		/// <summary>
		/// viewingMode defaults to MapViewingMode.Map when left out.
		/// </summary>
		IMapPane OpenMapView(string mappath, MapViewingMode viewingMode = MapViewingMode.Map);

		Task<bool> AddRematchFindProvider(int projectID, int viewerID, string mapPath, String tablePath);

		Task<bool> IsRematchFindProviderCreditConsuming(int projectID, int viewerID, string mapPath, string tablePath);

		#endregion

		#region Project Content

		/// <summary>
		/// transient defaults to false and name to null, so a bare call makes a non-transient map
		/// and leaves naming to the implementation.
		/// </summary>
		Task<Map> CreateNewMapAsync(Progressor progressor, MapViewingMode viewingMode, MapType mapType, bool transient = false, string name = null);

		/// <summary>
		/// Same defaults as CreateNewMapAsync, but without a progressor.
		/// </summary>
		Map CreateNewMap(MapViewingMode viewingMode, MapType mapType, bool transient = false, string name = null);

		#endregion

		Task ShowSymbologyPane();
		Task ShowDisplayFilters();
		#region Data source

		/// <summary>
		/// returnUpdatedLayerDefintionOnly and valid are plain flags. Pass them in the declared
		/// order, since both are bools and are easy to swap.
		/// </summary>
		Task<INativePropertySet> QueryUpdatedDataConnectionPropertiesAsync(int repositoryID, string mapPath, CIMBaseLayer layer, CIMDataConnection updatedCIMDataConnection, string sourcePortalUrl, string sourceUri, bool returnUpdatedLayerDefintionOnly, bool valid, Progressor progressor);

		#endregion

		#region Extent of Layer(s) and Map

		Task<INativePropertySet> QueryLayerExtentAndSpatialReferencePropertiesAsync(int repositoryID, string layerPath, Progressor progressor);

		Task<INativePropertySet> QueryLayerExtentPropertiesAsync(int repositoryID, string layerPath, Progressor progressor);

		Task<INativePropertySet> QueryLayerSpatialReferencePropertiesAsync(int repositoryID, string layerPath, Progressor progressor);

		Task<EnvelopeN> QueryLayerExtent(Layer layer, QueryLayerExtentFilter filter);

		/// <summary>
		/// operationalLayersOnly defaults to false, so by default every layer counts toward the
		/// extent.
		/// </summary>
		Task<EnvelopeN> QueryExtentOfAllLayers(Map map, bool operationalLayersOnly = false);

		#endregion

		#region Selection

		/// <summary>
		/// does a mapMember have a selection
		/// </summary>
		/// <param name="mapMember"></param>
		/// <returns></returns>
		bool HasSelectedItems(MapMember mapMember);

		#endregion

		#region Object Cache

		Task<bool> QueryLayerIsRegisteredAsObjectAsync(int repositoryID, string layerPath, Progressor progressor);

		Task<bool> QueryIsRegisteredAsObjectAsync(string dataConnectionXML, Progressor progressor);
		#endregion

		#region Import

		/// <summary>
		/// Takes an array of document paths and returns three parallel string arrays, the last
		/// jagged. Cancellation comes through the CancelableProgressor.
		/// </summary>
		Task<Tuple<string[], string[], string[][]>> ImportMapDocumentAsync(string[] paths, ImportParameters parameters, CancelableProgressor progressor);

		#endregion

		#region Map

		Task RemoveMapAsync(string mapPath, Progressor progressor = null);

		#endregion

		#region Generate symbol preview

		/// <summary>
		/// Transparency and color management are applied as part of generating the preview buffer.
		/// </summary>
		Task<IPreviewBufferInterop> InternalGeneratePreviewBufferFromSymbol(CIMSymbolReference symbolReference, PatchShapeArgs patchShapeArgs, bool vbRWU, ColorManagementSettings colorMgmt, double transparency, Progressor progressor);

		#endregion

		#region Labeling

		Task<INumberFormatInterop> InternalGetNumberFormatInterop(CIMNumberFormat numberFormat, Progressor progressor);

		IColorMgmtArgsInterop InternalGetColorMgmtArgs(ColorModel colorModel, string rgbColorProfile, string cmykColorProfile);

		#endregion

		#region 3D analyst

		bool ShowStreamLayersExportWarning();
		#endregion

		#region RASTER API

		bool EnsureRasterLayerServiceIsReady();

		Task<long> QueryRasterBandCountAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);

		Task<string[]> QueryRasterBandNamesAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);

		Task<string[]> QueryRasterBandWavelengthsAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);

		Task<string[]> QueryNitfExtraItemsAsync(int repositoryID, string mapPath, string layerPath, Progressor progressor);

		Task<double> QueryRasterSourceResolutionScaleFactorAsync(int repositoryID, string mapPath, string layerPath, int viewerID, Progressor progressor);

		Task SwitchMapFromICSToBaseCSAsync(int repositoryID, string mapPath, Progressor progressor);

		Task FocusOnImageAsync(int repositoryID, MapControlView view);

		/// <summary>
		/// icsOnly limits the conversion as its name states. The result is a double array, not a
		/// point type.
		/// </summary>
		Task<double[]> QueryImageCoordsFromMapAsync(int repositoryID, string mapPath, string layerPath, double mapx, double mapy, bool icsOnly);

		Task<double> QueryAngleAsync(int repositoryID, string mapPath, string layerPath, int viewerId, string angleName, Progressor progressor);

		(bool UseDefaultStereoCursorZDelta, double StereoCursorZDelta, int StereoCursorZDeltaUnitsPECode, double StereoCursorZAccelerationFactor, double StereoCursorZDecelerationFactor, bool StereoCursorZScaleSync) GetStereoCursorZSensitivityDefaults();

		/// <summary>
		/// Returns two int arrays for the chosen band and color index, matched by position.
		/// </summary>
		Task<Tuple<int[], int[]>> QueryRasterHistogramCountsAsync(int repositoryID, string mapPath, string layerPath, int bandID, int colorIndex, Progressor progressor);

		/// <summary>
		/// Returns the minimum and maximum as a double array, not a tuple.
		/// </summary>
		Task<double[]> QueryRasterHistogramMinMaxAsync(int repositoryID, string mapPath, string layerPath, int bandID, Progressor progressor);

		#endregion

		#region NA

		/// <summary>
		/// The tuple carries an unnamed bool and an unnamed ulong, so callers must know the order
		/// and cannot rely on names.
		/// </summary>
		Task<(bool, ulong)> QueryAreAnyCreditConsumingAnalysisTypesOnNASolveUsingPortalAsync(string portalUrl, Progressor progressor);

		/// <summary>
		/// Only run as background query. Queries if an analysis type on a NASolve is credit consuming when using an ArcGIS online portal
		/// </summary>
		/// <param name="analysisType"></param>
		/// <param name="portalUrl"></param>
		/// <param name="progressor"></param>
		/// <returns></returns>
		Task<bool> QueryIsCreditConsumingAnalysisTypeOnNASolveUsingPortalAsync(NASolveType analysisType, string portalUrl, Progressor progressor);

		/// <summary>
		/// Only run as background query.
		/// Queries if a nalayer will consume credits when solve is called and it is using an arcgis online portal
		/// </summary>
		/// <param name="naLayer"></param>
		/// <param name="progressor"></param>
		/// <returns></returns>
		Task<bool> QueryIsCreditConsumingOnNASolveUsingLayerAsync(NetworkAnalystLayer naLayer, Progressor progressor);

		/// <summary>
		/// Only run as background query.
		/// Queries parameters that help to estimate the number of credits that may be consumed when solve is called on an NALayer
		/// This is only needed when an NALayer will consume credits when solve is called and it is using an arcgis online portal
		/// </summary>
		/// <param name="naLayer"></param>
		/// <param name="progressor"></param>
		/// <returns></returns>
		Task<(string creditServiceType, long creditNumberArg)> QueryNASolveCreditEstimatorParamsAsync(NetworkAnalystLayer naLayer, Progressor progressor);

		/// <summary>
		/// Only run as background query.
		/// Converts a credit service and ESOL NumberCBC estimator metric into credits
		/// </summary>
		/// <param name="creditsPortalUrl"></param>
		/// <param name="creditServiceType"></param>
		/// <param name="creditNumberArg"></param>
		/// <returns></returns>
		Task<double> ConvertCreditServiceTypeAndNumericEstimatorArgsToCreditsAsync(string creditsPortalUrl, string creditServiceType, long creditNumberArg);

		#endregion

		#region Misc
		Task SaveActiveViewSettingsAsMapDefaultsAsync();

		/// <summary>
		/// activeView defaults to null, which lets the implementation choose the view.
		/// </summary>
		Task SaveActiveViewExtentAsMapDefault(MapViewInternal activeView = null);

		Task<string> QueryStringFromNumberFormat(CIMNumberFormat numberFormat, double value, Progressor progressor);
		#endregion

		#region Sketch Tool

		/// <summary>
		/// The settable constraint flags are separate from their read-only defaults below.
		/// Resetting means copying the defaults back.
		/// </summary>
		bool ConstraintsOn { get; set; }
		bool IsDeflectionConstraints { get; set; }
		bool IsDirectionFirstConstraints { get; set; }

		/// <summary>
		/// Read-only counterparts of the settable constraint flags above.
		/// </summary>
		bool ConstraintsOnDefault { get; }
		bool DefaultIsDeflectionConstraints { get; }
		bool DefaultIsDirectionFirstConstraints { get; }

		#endregion

		IList<Map> Maps { get; }

		Task<bool> CanCopyAsync();

		Task<bool> CanPasteAsync();

		/// <summary>
		/// Least obvious first: the paste state has a separate recompute entry point, while
		/// CanPasteAsync takes no arguments and offers no way to force a fresh check.
		/// </summary>
		Task<bool> CanPasteSpecialAsync();

		Task<bool> CanCutAsync();

		Task<bool> CanDeleteAsync();

		Task<bool> ReComputeCanPasteAsync();

		/// <summary>
		/// Shows a snapping message to user
		/// </summary>
		/// <param name="messageText">The text of the message. Text can contain some markup that's supported by the message panel (currently only markdown link syntax). If text is not specified the message panel will be hidden</param>
		/// <param name="messageType">The message type (error, warning, info, loading). If type is not specified the message panel will be hidden</param>
		/// <param name="messageLink">The link URL to be opened when the link in the message is clicked</param>
		void ShowSnappingMessage(string messageText, string messageType, string messageLink);

		/// <summary>
		/// Each input tuple pairs an int id with a long feature id. Each result tuple adds a
		/// display-name string to such a pair.
		/// </summary>
		Task<List<System.Tuple<int, long, string>>> GetFeatureDisplayNamesTask(List<System.Tuple<int, long>> LayerAndFeatureIds);

		Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromDataConnectionAsync(CIMDataConnection dataConnection);
		Task<ArcGIS.Core.Internal.CIM.Domain[]> GetWorkspaceDomainsFromConnectionAsync(CIMWorkspaceConnection connection);

		Task CreateVideoBookmarkAsync(string name, string videoURI, double videoElapsedTime, Progressor progressor);
		Task UpdateVideoBookmarkThumbnailAsync(string videoURI, double videoElapsedTime, string thumbnailPath, Progressor progressor);

		#region Data / Dataset

		/// <summary>
		/// Utility function to Get a data connection for a dataset.
		/// </summary>
		/// <param name="dataset">The dataset to be queried. This can be a <see cref="FileSystemDataset"/>, <see cref="FeatureClass"/>, or a <see cref="Table"/>.</param>
		/// <returns>The <see cref="ArcGIS.Core.CIM.CIMDataConnection"/></returns>
		/// <remarks>Throws an exception if the dataset failed to resolve a database path.</remarks>
		CIMDataConnection GetDataConnectionForDataset(Dataset dataset);
		/// <summary>
		/// The plural form takes any IEnumerable and returns an array.
		/// </summary>
		CIMDataConnection[] GetDataConnectionsForDatasets(IEnumerable<Dataset> datasets);
		CIMDataConnection GetDataConnectionForURI(Uri uri);

		#endregion

		bool IsStandaloneTable(ItemInfoValue iiv);
		Task<object[]> GetDimensionsForVariableAsync(string workspacePath, string variable, bool bWithCoordVars, Progressor progressor);
		void ShowPrintPane();

		/// <summary>
		/// Progress is reported through exportCallBack instead of a Progressor.
		/// </summary>
		Task PrintMap(BGLPrinterSettings printProps, IExportEventsCallback exportCallBack);


		void ShowExportPane();
		/// <summary>
		/// CancelExport is a separate synchronous call, so an export in progress is stopped from
		/// outside this Task.
		/// </summary>
		Task ExportMap(ArcGIS.Desktop.Mapping.ExportFormat exportFormat, IExportEventsCallback exportEventsCallback);
		/// <summary>The map export in a run mode: 0 in the background, 1 in the foreground.</summary>
		Task ExportMap(ArcGIS.Desktop.Mapping.ExportFormat exportFormat, int runMode, IExportEventsCallback exportEventsCallback);

		void CancelExport();

		void SelectElements(GraphicsLayer graphicsLayer, IEnumerable<string> elementNames);

		/// <summary>
		/// Returns all the items that represent layer template packages. This is used
		/// primiarily to create layer templates in the group layer templates gallery.
		/// </summary>
		IReadOnlyList<Item> LayerTemplatePackages { get; }

		bool IsLocationReferencingMember(MapMember member);

		Task GroupSelectedLayersAsync();
		Task GroupSelectedItemsAsync();

		Task UngroupSelectedLayerAsync();
		/// <summary>
		/// Synchronous counterpart that lists the members; NotifyOfEdits does the notifying.
		/// </summary>
		List<MapMember> MembersToNotifyOfEdits();

		Task NotifyOfEdits();

		bool EnableCursorSync
		{
			get;
		}

		/// <summary>
		/// The map arrives as JSON. transient marks a map that is not meant to persist.
		/// </summary>
		string PasteMap(int projectId, string mapAsJSON, bool transient);

		/// <summary>
		/// values is an object array whose entries must match what prop expects.
		/// </summary>
		void UpdateMapMember(Map map, MapMember[] mapMembers, LayerProperty prop, object[] values);

		/// <summary>
		/// Returns object, so callers cast according to prop.
		/// </summary>
		object GetProperty(MapMember mapMember, LayerProperty prop);

		/// <summary>
		/// The definition XML and insert index arrays are read together by position. The returned
		/// string array belongs to the same call.
		/// </summary>
		string[] InsertLayers(Map map, string[] layerDefinitionXMLs, int[] insertIndices);

		Task<bool> RefreshLocationUnits(MapViewInternal mapView, string mapURI);

		void SetViewerPane(View view, IViewerPaneImpl viewerPane);

		void NotifyMapPaneInitialized(IMapPane mapPane);

		void AddMapView(MapViewInternal mapView);

		void RemoveMapView(MapViewInternal mapView);

		/// <summary>
		/// One gamma value is applied to every layer path in the array.
		/// </summary>
		Task SetRasterLayersGammaAsync(int repositoryID, string mapPath, string[] layerPaths, double gamma, Progressor progressor);
		/// <summary>
		/// bContrast chooses whether value is used as contrast or as brightness.
		/// </summary>
		Task SetRasterLayersContrastBrightnessAsync(int repositoryID, string mapPath, string[] layerPaths, int value, bool bContrast, Progressor progressor);
		
		Dictionary<int, string> GetReplicaLayerMapping(string replicaPath);

		Task<bool> GetIsCapabilitySupported(MapMember member, esriServerCapability capability);

		Task Cleanup3DAnalystResources();
	}
}
