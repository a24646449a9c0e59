/*
 * Declares a COM interface, bound by vtable position, over which map, layer, standalone table,
 * selection, legend, view and color-management changes pass between native and managed code. Most
 * methods name their target by an int repository or project ID plus BSTR paths for the map and its
 * members. Batch operations pass several separate SAFEARRAYs side by side. A few members return
 * state instead, such as the active map, the active map view or color settings. No member uses
 * PreserveSig, so a failing HRESULT from any of them surfaces as an exception on the managed side.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// ComImport with InterfaceIsIUnknown makes each method the next vtable slot after IUnknown, in
  /// declaration order. Inserting, removing or reordering a member shifts every later slot, so
  /// calls land on the wrong native method. The GUID must equal the native interface identifier, or
  /// QueryInterface for this interface fails.
  /// </summary>
  [ComImport]
  [Guid("67AF939B-5E74-4506-BA44-C6F18FEEC81D")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface _IMapAuthoringServiceCallback
  {
    void OnMapCreated(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.Interface)] IMapPropertySet mapProperties);

    void OnMapPropertiesChanged(
      [In] int repositoryID,
      [In][MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In][MarshalAs(UnmanagedType.Interface)] IMapPropertySet mapProperties,
      [In][MarshalAs(UnmanagedType.VariantBool)] bool fireAny);

    /// <summary>
    /// prop crosses as the 32-bit value of a MapProperty. value is a SAFEARRAY of VARIANTs, so each
    /// element arrives as a managed object of whatever type the VARIANT held, for example an int
    /// for VT_I4 or a string for VT_BSTR.
    /// </summary>
    void OnMapPropertyChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.I4)] MapProperty prop,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] value);

    void OnMapPurged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath);

    void OnRemoveMap(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath);

    /// <summary>
    /// OnLayerCreated below has exactly the same parameter list. Swapping the two declarations
    /// would still compile, but each notification would then run the other's handler.
    /// </summary>
    void OnLayerOpened(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet layerProperties,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.I4)] int position);

    void OnLayerCreated(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet layerProperties,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.I4)] int position);

    /// <summary>
    /// OnMapMemberOpened and OnMapMemberCreated repeat the layer pair's parameters with index in
    /// place of position, so the same swap hazard holds between them.
    /// </summary>
    void OnMapMemberOpened(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet memberProperties,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.I4)] int index);

    void OnMapMemberCreated(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet memberProperties,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.I4)] int index);

    /// <summary>
    /// This method and several below name the first argument projectID instead of repositoryID.
    /// Both are a plain int in the same position, so only the name differs.
    /// </summary>
    void OnMapMemberPropertiesChanged(
      [In] int projectID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet memberProperties,
      [In][MarshalAs(UnmanagedType.VariantBool)] bool fireAny);

    /// <summary>
    /// mapMemberProperties is a SAFEARRAY of IUnknown pointers cast to ILayerPropertySet, and
    /// positions is a SAFEARRAY of 32-bit ints. Because they are separate arrays, nothing in the
    /// marshaling ties their lengths together. A single parentLayerPath covers the whole batch.
    /// </summary>
    void OnMapMembersCreated(
      [In] int projectID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] ILayerPropertySet[] mapMemberProperties,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] positions);

    /// <summary>
    /// Layer paths and parent paths arrive as BSTR arrays, and layerInterops as IUnknown pointers
    /// cast to ILayerInterop; the marshaler converts each array independently.
    /// </summary>
    void OnRemoveLayers(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] layerPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] parentPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] ILayerInterop[] layerInterops);

    /// <summary>
    /// The standalone-table removal here and the video removal below share one shape, paths plus
    /// IMapMemberInterop pointers, which OnRemoveLinkCharts and OnRemoveTimelines also follow.
    /// </summary>
    void OnRemoveStandaloneTables(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] standaloneTablePaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] IMapMemberInterop[] tableInterops);
    
    void OnRemoveStandaloneVideos(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] standaloneVideoPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] IMapMemberInterop[] videoInterops);

    void OnMoveLayers(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] insertionIndices);

    void OnMoveStandaloneTables(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] tablePaths,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] insertionIndices);

    /// <summary>
    /// The new group's property set comes as one interface pointer, while the grouped layer paths
    /// and table paths come as two separate BSTR arrays.
    /// </summary>
    void OnGroupLayers(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet groupLayerProperties,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] groupedLayerPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] groupedTablePaths);

    void OnUngroupLayer(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string groupLayerPath);

    /// <summary>
    /// newValue crosses as a 32-bit integer, so both sides must read SceneLayerType with the same
    /// numeric values. Renumbering that enum on only one side changes the meaning of the value
    /// received.
    /// </summary>
    void OnChangeSceneLayerType(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] layerPaths,
      [In] [MarshalAs(UnmanagedType.I4)] SceneLayerType newValue,
      [In] [MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] insertionIndices);

    /// <summary>
    /// The legend-group and legend-class callbacks address the layer by layerURI instead of a map
    /// path. They pass SyncHint by value as a struct, which makes SyncHint's field layout part of
    /// this interface's binary contract.
    /// </summary>
    void OnUpdateLayerLegendGroupChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerURI,
      [In] [MarshalAs(UnmanagedType.Interface)] ILegendGroupInterop legendGroup,
      [In] [MarshalAs(UnmanagedType.I4)] int legendGroupIndex,
      [In] [MarshalAs(UnmanagedType.Struct)] SyncHint hint);

    void OnUpdateLayerLegendClassChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerURI,
      [In] [MarshalAs(UnmanagedType.Interface)] ILegendClassInterop legendClass,
      [In] [MarshalAs(UnmanagedType.I4)] int symbolIndex,
      [In] [MarshalAs(UnmanagedType.Struct)] SyncHint hint);

    /// <summary>
    /// memberPaths, properties and values are three separate SAFEARRAYs. properties crosses as
    /// VT_I4, so each LayerProperty is rebuilt from its 32-bit value, and values arrive as VARIANTs
    /// converted to managed objects.
    /// </summary>
    void OnMapMemberPropertyChanged(
      [In] int projectID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] memberPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] LayerProperty[] properties,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] values);

    void OnLayerPropertiesChanged(
      [In] int projectID,
      [In] [MarshalAs(UnmanagedType.Interface)] ILayerPropertySet layerProperties,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool fireAny);

    /// <summary>
    /// The colorizer here and both field-description callbacks below carry their content in an
    /// ICIMPayload interface pointer. The layer is given by a numeric ID here, by ID and path for
    /// layers, and by map and table path for tables.
    /// </summary>
    void OnLayerColorizerChanged(
      [In] int projectID,
      [In] int layerID,
      [In] [MarshalAs(UnmanagedType.Interface)] ICIMPayload colorizer);

    void OnLayerFieldDescriptionsChanged(
      [In] int repositoryID,
      [In] int layerid,
      [In] [MarshalAs(UnmanagedType.BStr)] string layerPath,
      [In] [MarshalAs(UnmanagedType.Interface)] ICIMPayload pFieldDescription);

    void OnTableFieldDescriptionsChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string tablePath,
      [In] [MarshalAs(UnmanagedType.Interface)] ICIMPayload pFieldDescription);

		/// <summary>
		/// The SAFEARRAY subtype is VT_I4, so the selected ids cross as 32-bit values.
		/// </summary>
		void OnSelectionComplete(
		  [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool bPointSelection,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] selection,
      [In] [MarshalAs(UnmanagedType.BStr)] string selectionIdentifier);

    /// <summary>
    /// The range, time and solver callbacks here, and the floor callback further down, pass only
    /// the repository ID and a numeric layer ID, with no path.
    /// </summary>
    void OnLayerRangeDefinitionChanged(
      [In] int repositoryID,
      [In] int layerId);

    void OnLayerTimeDefinitionChanged(
      [In] int repositoryID,
      [In] int layerId);

    void OnLayerSolverDefinitionChanged(
      [In] int repositoryID,
      [In] int layerId);

		void ShowMessage(
		  [In] [MarshalAs(UnmanagedType.BStr)] string caption,
		  [In] [MarshalAs(UnmanagedType.BStr)] string messsage);

		void AdviseSDE();

		/// <summary>
		/// Unlike OnSelectionComplete, this passes a count and an IntPtr handle in place of the int
		/// SAFEARRAY. The interop layer therefore copies no selection data, and reading through the
		/// handle is left to the receiving code.
		/// </summary>
		void OnSelectionCompleteEx(
		  [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool bPointSelection,
      [In] [MarshalAs(UnmanagedType.I4)] int selectionCount,
      [In] [MarshalAs(UnmanagedType.U8)] IntPtr selectionExHandle,
      [In] [MarshalAs(UnmanagedType.BStr)] string selectionIdentifier);

    /// <summary>
    /// The subtype-group-table and subtype-layer callbacks share one shape. Each takes a parent
    /// path, a BSTR array of new child paths and a separate array of IUnknown pointers cast to
    /// ILayerPropertySet.
    /// </summary>
    void OnSyncSubtypeGroupTableMembers(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string subtypeGroupTablePath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] orderedPathsForNewSubtypeValueTables,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ILayerPropertySet[] arrayOfNewsubtypeValueTableProperties);

    void OnSyncSubtypeLayerMembers(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string subtypeLayerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] orderedPathsForNewSubtypeValueLayers,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ILayerPropertySet[] arrayOfNewsubtypeValueLayerProperties);

    void OnMapMemberSubtypesChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapMemberPath);

    void OnClearLayerLabelVisibilityOperation(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths);
    
    /// <summary>
    /// The BSTR result comes back through the retval slot. Because PreserveSig is absent, a failing
    /// HRESULT throws rather than yielding a value.
    /// </summary>
    string GetAppActiveMap();

    ISldUICallbackFinder GetSldUICallbackFinder();

    int GetAppActiveMapView();

    void OnColorManagementSettingsChanged(
      [In] int viewerID,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] definitionURIsToRefresh,
      [In] [MarshalAs(UnmanagedType.Interface)] IColorMgmtArgsInterop oldColorMgmtArgsInterop,
      [In] [MarshalAs(UnmanagedType.Interface)] IColorMgmtArgsInterop newColorMgmtArgsInterop);

    /// <summary>
    /// One of the few members with out parameters. isStyleSearchContext is its only input, and it
    /// returns the color model as a struct and both profile names as BSTRs.
    /// </summary>
    void GetColorManagementSettingsFromView(
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool isStyleSearchContext,
      [Out] [MarshalAs(UnmanagedType.Struct)] out ArcGIS.Core.CIM.ColorModel cIMColorModel,
      [Out] [MarshalAs(UnmanagedType.BStr)] out string rgbColorProfile,
      [Out] [MarshalAs(UnmanagedType.BStr)] out string cmykProfile);

    void OnRemoveLinkCharts(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] linkChartPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] IMapMemberInterop[] linkChartInterops);

    void OnRemoveTimelines(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] timelinePaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UNKNOWN)] IMapMemberInterop[] timelineInterops);

    /// <summary>
    /// chartStates crosses as VT_UI4, so each ChartState is rebuilt from an unsigned 32-bit value.
    /// It sits in a separate array from chartIDs.
    /// </summary>
    void OnMapMemberChartsChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapMemberPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] chartIDs,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI4)] ChartState[] chartStates);

    /// <summary>
    /// BeginOpenMapView, BeginCloseViews and BeginRemoveMapNative return a raw IntPtr that the
    /// marshaler passes through unchanged. The interop layer does not manage the lifetime of
    /// whatever it points to.
    /// </summary>
    IntPtr BeginOpenMapView(
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath);

    int OpenTableView(
      [In] [MarshalAs(UnmanagedType.BStr)] string mapMemberPath,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool showSelected);

    void OnLayerFloorDefinitionChanged(
      [In] int repositoryID,
      [In] int layerId);

    void SaveActiveMapViewProperties(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath);

    void OnNotifyFeatureCacheState(
      [In] [MarshalAs(UnmanagedType.BStr)] string mapName,
      [In] [MarshalAs(UnmanagedType.I4)] int fcState,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool showNotification);

    void FireMapMemberRefreshed(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapMemberPath);

    IntPtr BeginCloseViews(
      [In] [MarshalAs(UnmanagedType.BStr)] string viewType);

    IntPtr BeginRemoveMapNative(
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath);

    void OnUpdateVisibleSubLayersToCatalogLayer(
      [In] int viewerId,
      [In] [MarshalAs(UnmanagedType.BStr)] string catalogLayerPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] sublayers);

    void OnBeginAddSubLayersToCatalogLayer(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string catalogLayerPath);

    void OnEndAddSubLayersToCatalogLayer(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string catalogLayerPath);

    /// <summary>
    /// BeginMapMembersPropertiesChanging and EndMapMembersPropertiesChanging take identical
    /// arguments: an ID plus BSTR arrays of map paths and map member paths. Swapping their
    /// declarations would compile but exchange their vtable slots.
    /// </summary>
    void BeginMapMembersPropertiesChanging(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] mapPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] mapMemberPaths);

    void EndMapMembersPropertiesChanging(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] mapPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] mapMemberPaths);

    void OnSetStyleReferenced(
      [In] [MarshalAs(UnmanagedType.BStr)] string stylePath,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool referenced);

    void OnBasicFeatureLayerDisplayFiltersChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] values,
      [In] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] refreshIdentifiers);

    void OnGaussianSplatDrawStateChanged(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath,
      [In] [MarshalAs(UnmanagedType.I4)] int layerID,
      [In] [MarshalAs(UnmanagedType.VariantBool)] bool invalidRenderingMode);

    void OnGoogleBasemapAPIKeyDisabledDrawStateChanged(
      [In] [MarshalAs(UnmanagedType.BStr)] string portalUrl
    );

    /// <summary>
    /// This is the final vtable slot. New members belong after it, because a member inserted
    /// earlier shifts the slots of all the members that follow.
    /// </summary>
    void OnLayerAndTableServiceIDsReassigned(
      [In] int repositoryID,
      [In] [MarshalAs(UnmanagedType.BStr)] string mapPath
    );
  }
}
