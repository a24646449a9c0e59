#pragma warning disable 108

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// COM contract with the native route-planning engine. The method order is the vtable order for
  /// an IUnknown interface, so members must never be reordered, inserted or removed without the
  /// native side changing too; the Guid must likewise match the native interface.
  /// </summary>
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("383393DC-9ADE-4EF7-BC17-AF76A22AF023")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface INetworkAnalysisTransportationService
  {

    /// <summary>
    /// Reports validity through the isValid out parameter rather than throwing, so callers must
    /// check it and read errorMessage when it is false.
    /// </summary>
    void GetNetworkDatasetValidationDataFromNetworkDatasetPath([MarshalAs(UnmanagedType.BStr)] string networkDatasetPath,
      [MarshalAs(UnmanagedType.BStr)] out string networkTypeId,
      [MarshalAs(UnmanagedType.BStr)] out string errorMessage,
      out INDXNetworkDataSourceConnectionInterop ndxNetworkDataSourceConnectionInterop,
      [MarshalAs(UnmanagedType.I1)] out bool isValid);

    /// <summary>
    /// dscdInputDefault is passed by reference but marked In, so changes the callee makes to it are
    /// not copied back.
    /// </summary>
    void GetNDDataSourceConnectionDatas(int projectID, int mapID, int contextLayerID, int[] layerIDs,
      [MarshalAs(UnmanagedType.I1)] bool searchServices,
      NDDataSourceMatchType inputDefaultMatchType, [In] ref NDDataSourceConnectionData dscdInputDefault,
      out INDXNetworkDataSourceConnectionInterop[] ndxNetworkDataSourceConnectionInterops,
      out int activePortalIndex, out int defaultIndex, out NDDataSourceMatchType matchType);

    /// <summary>
    /// The older connection list: the default for the map, the known network datasets (their data
    /// connections and project paths, paired by index) and the given layers' sources.
    /// </summary>
    void GetNDSourceConnectionDatas(int projectID, int mapID, int[] layerIDs,
      [MarshalAs(UnmanagedType.I1)] bool searchServices, [In] ref NDSourceConnectionData ndscdInputDefault,
      string[] networkDatasetXMLConnections, string[] projectUrls,
      out NDSourceConnectionData[] ndscds, out int activePortalIndex, out int defaultIndex);

    /// <summary>
    /// Tells the native side the map's default network data source (an empty connection for none).
    /// </summary>
    void SetCurrentDefaultNetworkDataSource(int projectID, int mapID, [MarshalAs(UnmanagedType.BStr)] string dataConnectionXML);

    /// <summary>
    /// Both arrays are passed to native code in parallel; the result has one connection entry per
    /// input as the native side pairs them.
    /// </summary>
    INDXNetworkDataSourceConnectionInterop[] GetAuxiliaryNDDataSourceConnectionDatas(
      string[] inputNetworkDatasetXMLConnections, string[] inputCatalogPaths);

    void GetAuthorizedAndConfiguredPortalAnalysisCapabilities(string portalUrl, bool requestDetailedCapabilities,
      out ArcGIS.Desktop.Mapping.NA.NASolveType[] solveTypes, out string[] combinedServiceUrlAndToolNames,
      out NAServiceConfigureCapabilityFlag[] serviceConfigureCapabilities);

    void ResetAuthorizedAndConfiguredPortalAnalysisCapabilities(string portalUrl);

    /// <summary>
    /// iSolveType is passed as a plain int rather than the solve type enum, so its numeric value
    /// must match the native numbering.
    /// </summary>
    void QueryNativeDefaultNewAnalysisNetworkDataSourceConnectionXml(int projectID, int mapID,
      int iSolveType, [MarshalAs(UnmanagedType.BStr)] out string ndsConnectionDataXml);

    void UpdateNativeFallbackNewAnalysisNetworkDataSourceConnectionXml(
      [MarshalAs(UnmanagedType.BStr)] string networkDatasetConnectionXml);

    void UpdateNativeCachedDefaultNewAnalysisNetworkDataSourceData(int projectID, int mapID,
      [MarshalAs(UnmanagedType.I1)] bool isService,
      [MarshalAs(UnmanagedType.BStr)] string ndsConnectionData);

    [return: MarshalAs(UnmanagedType.BStr)]
    string AddGroupLayerOfNetworkDataSources(int projectID, int mapID,
      [In] ref NDDataSourceConnectionData dscdInput,
      [MarshalAs(UnmanagedType.I1)] bool includeAuxiliarySources,
      [MarshalAs(UnmanagedType.BStr)] string groupLayerName);

    /// <summary>
    /// The four out arrays run parallel to layerPaths. Flags come back as 16-bit shorts, not bools,
    /// so treat any nonzero value as set.
    /// </summary>
    void QueryNDXQueryContextInteropsFromNALayers(int projectID, int mapID, string[] layerPaths,
      out INDXQueryContextInterop[] ndxqContextInterops,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I2)] out short[] synchronizeUsageTypes,
      out short[] hasLockedTimeOfDayFlags,
      out short[] hasLockedCalendarDateFlags);

    /// <summary>
    /// hQueryGeometry is a raw native handle and is not marshalled or released here. qsd is passed
    /// by reference, so the native side may change the settings.
    /// </summary>
    void QueryNetworkDatasetElementsByLocation(int projectID, int mapID, int viewerID, NDDataSourceConnectionData dscd,
      ref NDNetworkQuerySettingsData qsd, IntPtr hQueryGeometry,
      out string[] ndElementPSXmlArray, out int primaryEltCount,
      out NDElementType hintPrimaryEltType, out long hintPrimaryEID);

    void QueryNetworkDatasetElementsByElementIDs(int projectID, int mapID, int viewerID,
      NDDataSourceConnectionData dscd, ref NDNetworkQuerySettingsData qsd,
      long[] primaryEdgeEIDs, long[] primaryJctEIDs, long[] primaryTrnEIDs,
      out string[] ndElementPSXmlArray, out int primaryEltCount);

    void QueryTravelAttributeValuesByElementIDs(int projectID, int mapID, NDDataSourceConnectionData dscd,
      ref NDNetworkQuerySettingsData qsd,
      long[] edgeEIDs, long[] jctEIDs, long[] trnEIDs,
      out string[] ndElementPSXmlArray);

    /// <summary>
    /// Returns only a hint of the best adjacent element; the secondary type and ID are meant to be
    /// passed on to UpdateActiveIdentifyGraphics.
    /// </summary>
    void FilterActiveResultsForBestAdjacentNetworkDatasetElementByLocation(int projectID, int mapID, int viewerID,
      NDDataSourceConnectionData dscd, IntPtr hQueryGeometry,
      out NDElementType hintSecondaryEltType, out long hintSecondaryEID);

    void ResetCachedIdentifyGeometry(int projectID);

    /// <summary>
    /// Element IDs are 64-bit. Adjacent edge, junction and turn IDs come in three separate arrays,
    /// one per element type.
    /// </summary>
    void UpdateActiveIdentifyGraphics(int projectID, int mapID, int viewerID,
      NDElementType primaryEltType, long primaryEID,
      NDElementType secondaryEltType, long secondaryEID,
      [MarshalAs(UnmanagedType.I1)] bool forceRedraw,
      long[] adjOtherEdgeEIDs, long[] adjOtherJctEIDs, long[] adjOtherTrnEIDs);

    /// <summary>
    /// Returns an integer overlay ID; pass the same ID to the matching Update method to replace
    /// that graphic instead of adding another.
    /// </summary>
    int AddOverlayGraphicArray(int viewerID, ArcGIS.Desktop.Internal.DesktopService.ICIMPayload graphicArrayPayload);

    int AddOverlayGraphic(int viewerID, ArcGIS.Desktop.Internal.DesktopService.ICIMPayload graphicPayload);

    /// <summary>
    /// The I1 return marshals a one-byte bool, which differs from the default four-byte Win32 BOOL.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool UpdateOverlayGraphicArray(int viewerID, ArcGIS.Desktop.Internal.DesktopService.ICIMPayload graphicArrayPayload, int overlayID);

    [return: MarshalAs(UnmanagedType.I1)]
    bool UpdateOverlayGraphic(int viewerID, ArcGIS.Desktop.Internal.DesktopService.ICIMPayload graphicPayload, int overlayID);

    int GetSymbolPreview(string symbol, int height, int width, ArcGIS.Desktop.Internal.Mapping.IColorMgmtArgsInterop colorMgmtArgsInterop);

    /// <summary>
    /// Returns an operation ID that UndoRedoSetSolverPropertyOperation uses to undo or redo this
    /// change.
    /// </summary>
    int DoSetSolverPropertyOperation(int projectID, int mapID, int[] layerIDs,
      NAPropertyType naPropertyType, object solverSettingValue);

    /// <summary>
    /// isUndoOperation true undoes the operation; false redoes it.
    /// </summary>
    void UndoRedoSetSolverPropertyOperation(int operationID, [MarshalAs(UnmanagedType.I1)] bool isUndoOperation);

    void SetSolverProperty(int projectID, int mapID, int[] layerIDs,
      NAPropertyType naPropertyType, object value);

    /// <summary>
    /// Script variants address the map and layers by path, not by numeric ID, and take the property
    /// as a keyword with an array of values.
    /// </summary>
    void SetScriptSolverProperty(int projectID, string mapPath, string[] layerPaths,
      string scriptSolverPropertyKeyword, object[] values);

    void SetScriptDirectionsProperty(int projectID, string mapPath, string[] layerPaths,
      string scriptDirectionsPropertyKeyword, object[] values);

    /// <summary>
    /// Travel modes come in two separate lists, native-based and CIM-based, each with its own
    /// implicit mode.
    /// </summary>
    void GetNDXSchemaProperties(int projectID, int mapID, int layerID,
      out string defaultTravelModeName,
      out INDXNativeBasedTravelModeInterop implicitNDXNativeBasedTravelModeInterop,
      [MarshalAs(UnmanagedType.SafeArray)] out INDXNativeBasedTravelModeInterop[] ndxNativeBasedTravelModeInterops,
      out ArcGIS.Desktop.Internal.DesktopService.ICIMPayload implicitCIMTravelModePayload,
      [MarshalAs(UnmanagedType.SafeArray)] out INDXCIMBasedTravelModeInterop[] ndxCIMBasedTravelModeInterops,
      [MarshalAs(UnmanagedType.SafeArray)] out INDXAttributeInterop[] ndxAttributeInterops,
      [MarshalAs(UnmanagedType.SafeArray)] out INDXBasicSourceInterop[] ndxBasicSourceInterops,
      out bool supportsTimeZone, out bool supportsLogicalElevation, out bool supportsDirections,
      out NDDataSourceType ndDataSourceType);

    [return: MarshalAs(UnmanagedType.I1)]
    bool GetSupportsAutoGenerateAnyLabelClasses(int iSolveType);

    /// <summary>
    /// The five SafeArrays are parallel and indexed by the class types in resetNAClassTypes. Their
    /// subtypes are declared explicitly so that element widths match the native arrays.
    /// </summary>
    void QueryResetNALabelClassCollections(int projectID, int mapID, int layerID,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] out short[] resetNAClassTypes,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] currentLabelClassCollectionXMLs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] resetLabelClassCollectionXMLs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] out bool[] currentLabelVisibilityFlags,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] out bool[] resetLabelVisibilityFlags);

    void GetNASharedRendererCapabilities(int iSolveType, ref NASharedRendererProperties naSharedRendererCapabilities);

    void GetNASharedRendererConfiguration(int projectID, int mapID, int layerID, ref NASharedRendererProperties naSharedRendererConfiguration);

    /// <summary>
    /// Outputs are parallel arrays keyed by resetNAClassTypes; transparencies are doubles.
    /// </summary>
    void QueryResetThenUpdatedDynamicNASubRenderers(int projectID, int mapID, int layerID,
      [In] ref NASharedRendererProperties naSharedRendererConfiguration,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] out short[] resetNAClassTypes,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] currentSubRendererXMLs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] resetSubRendererXMLs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] currentTransparencyValues,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] resetTransparencyValues);

    void QueryUpdatedDynamicNASubRenderers(int projectID, int mapID, int layerID,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] out short[] dynamicNAClassTypes,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] currentDynamicSubRendererXMLs,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] updatedDynamicSubRendererXMLs);

    void GetDefaultRelatedFiltersQueryContext(int iSolveType,
      out int iPrimaryNAClassType,
      [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I2)] out short[] secondaryNAClassTypes,
      out int iRelFieldType,
      [MarshalAs(UnmanagedType.BStr)] out string primaryOIDFieldName,
      [MarshalAs(UnmanagedType.BStr)] out string primaryRelFieldName,
      [MarshalAs(UnmanagedType.BStr)] out string secondaryRelFieldName,
      [MarshalAs(UnmanagedType.I1)] out bool isCaseInsensitive,
      [MarshalAs(UnmanagedType.I1)] out bool isNullAndEmptyInsensitive);

    void GetNAGenericProperties(int projectID, int mapID, int[] layerIDs, int iSolveType,
      ref NAGenericProperties naGenericProperties);

    void GetNARouteProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NARouteProperties naRouteProperties);

    void GetNAServiceAreaProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NAServiceAreaProperties naServiceAreaProperties);

    void GetNAClosestFacilityProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NAClosestFacilityProperties naClosestFacilityProperties);

    void GetNALocationAllocationProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NALocationAllocationProperties naLocationAllocationProperties);

    void GetNAOriginDestinationCostMatrixProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NAOriginDestinationCostMatrixProperties naOriginDestinationCostMatrixProperties);

    void GetNAVehicleRoutingProblemProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NAVehicleRoutingProblemProperties naVehicleRoutingProblemProperties);

    void GetNALastMileDeliveryProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NALastMileDeliveryProperties naLastMileDeliveryProperties);

    void GetNAWasteCollectionProperties(int projectID, int mapID, int[] layerIDs,
      [In] ref NAGenericProperties naGenericProperties, ref NAWasteCollectionProperties naWasteCollectionProperties);

    /// <summary>
    /// Returns stop IDs as a 32-bit integer SafeArray.
    /// </summary>
    [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
    int[] GetComplementaryCollectionStops(int projectID, int mapID, int layerID);

    void GetDirectionsContextValues(int projectID, int mapID, int layerID,
      out NADirectionsDataContext context,
      [MarshalAs(UnmanagedType.I1)] out bool IsSupported,
      [MarshalAs(UnmanagedType.I1)] out bool IsEnabled);

    /// <summary>
    /// The feature class pointers returned below are raw native pointers; this contract does not
    /// show who releases them.
    /// </summary>
    void GetDirectionsPointsFeatureClass(int projectID, int mapID, int layerID, out IntPtr directionsFeatureClass);

    void GetDirectionsLinesFeatureClass(int projectID, int mapID, int layerID, out IntPtr directionsFeatureClass);

    void GetRoutesFeatureClass(int projectID, int mapID, int layerID, out IntPtr routeFeatureClass);

    void GetCFRoutesFeatureClass(int projectID, int mapID, int layerID, out IntPtr routeFeatureClass);

    void GetStopsFeatureClass(int projectID, int mapID, int layerID, out IntPtr stopFeatureClass);

    void GetIncidentsFeatureClass(int projectID, int mapID, int layerID, out IntPtr incidentFeatureClass);

    void GetFacilitiesFeatureClass(int projectID, int mapID, int layerID, out IntPtr facilityFeatureClass);

    void GetDepotsFeatureClass(int projectID, int mapID, int layerID, out IntPtr depotFeatureClass);

    void GetDepotVisitsFeatureClass(int projectID, int mapID, int layerID, out IntPtr depotVisitFeatureClass);

    void GetOrdersFeatureClass(int projectID, int mapID, int layerID, out IntPtr orderFeatureClass);

    void GetBreaksFeatureClass(int projectID, int mapID, int layerID, out IntPtr breakFeatureClass);

    void GetRenewalsFeatureClass(int projectID, int mapID, int layerID, out IntPtr renewalsFeatureClass);

    void GetRouteRenewalsTable(int projectID, int mapID, int layerID, out IntPtr routeRenewalsTable);
  }
}
