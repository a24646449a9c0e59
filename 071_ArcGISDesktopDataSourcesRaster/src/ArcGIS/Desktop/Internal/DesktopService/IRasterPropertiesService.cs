/*
 * Declares a COM interface that reaches a native raster-properties object. It has no managed
 * implementation: the runtime routes each call through the native vtable. Most calls take a data
 * connection passed as an XML string, or a repositoryID, mapPath and layerPath triple that points
 * at a layer. Results come back as BSTR strings, SAFEARRAYs or INativePropertySet objects. Export
 * and a few other calls also take a native callback object. Every call is independent of the
 * others, and nothing here sets any required order between them.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.CompilerServices;
    
    #nullable enable
    /// <summary>
    /// ComImport means instances are never created here; a native object is obtained elsewhere and
    /// cast to this interface, and the runtime answers that cast with a QueryInterface call for the
    /// Guid below.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Runtime.InteropServices.Guid("F4312563-5823-43A6-9509-5DDC5E1949E6")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IRasterPropertiesService
    {
        /// <summary>
        /// Returned interface pointers are wrapped in a runtime callable wrapper, which releases
        /// the native object only when it is collected or passed to Marshal.ReleaseComObject.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryAllDataSourceInfo(string dataConnectionXml, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pOverridenProperties);
        /// <summary>
        /// No member uses PreserveSig, so a failing HRESULT from a void method such as this one
        /// surfaces as a managed exception instead of being returned.
        /// </summary>
        void UpdateRasterInfo(int repositoryID, string dataConnectionXml, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pRasterInfo);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QuerySpatialReferenceInfo(int srFactoryCode, string wkt);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QuerySpatialReference(string path);
        /// <summary>
        /// Both results come back only through the out parameters. The runtime copies the returned
        /// BSTR into a managed string and then frees the native BSTR.
        /// </summary>
        void QueryMeanCellSizeFromDatasetPath(string datasetURI, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.R8)] out double meanCellSize, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string cellSizeUnit);
        /// <summary>
        /// I1 marshals the result as a one-byte bool. Unannotated bools elsewhere in this interface
        /// marshal as two-byte VARIANT_BOOL, so each annotation must match the native return type,
        /// or the value is read at the wrong width.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool IsTransformationNeeded(string sourceSRWkt, string targetSRWkt);
        /// <summary>
        /// The string[] parameter has no MarshalAs, so in a COM interface it defaults to a
        /// SAFEARRAY of BSTR, the same form the return value declares explicitly.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetAllGeoTransformations(string[] srcSRWkts, string targetSRWkt, string extentXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryMosaicDatasetDefaults(string dataConnectionXml);
        void UpdateMosaicDatasetDefaults(int repositoryID, string dataConnectionXml, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pNewDefaults);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryRasterInfo(string dataConnectionXml, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pOverridenProperties);
        /// <summary>
        /// fieldTypes crosses as a SAFEARRAY of VT_I4, one 32-bit entry per managed element.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] QueryRasterAttributeTableFields(string dataConnectionXml, int[] fieldTypes);
        /// <summary>
        /// Each VT_VARIANT element becomes a boxed managed value whose type follows that variant;
        /// for example, a VT_I4 element arrives as int and a VT_R8 element as double. Callers must
        /// test the type of each entry.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
        object[] QueryUniqueValues(string dataConnectionXml, string fieldName);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetFunctionProperties(string funtionTemplateXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QuerySpatialReferenceName(int xyWkid, string XYWkt, int ZWkid, string ZWkt);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QuerySRNameFromSRInfo(string srFactoryCodeOrWkt);
        /// <summary>
        /// ItemInfoValue is passed by ref, so the native side receives a pointer to the caller's
        /// struct; HasMultidimensionalInfo and GetMosaicInfo below take the same struct by value
        /// instead.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryDatasetExtent(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetClippingGeometry(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoVal, string rasterSRXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryDatasetExtentFromDataConnection(string dataConnectionXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetClippingGeometryFromDataConnection(string dataConnectionXml, string rasterSRXml);
        /// <summary>
        /// The method returns void; the projected cell sizes reach the caller only through outCX
        /// and outCY.
        /// </summary>
        void ProjectCellSize(double inCX, double inCY, string srcSRXml, string destSRXml, string extentXml, out double outCX, out double outCY);
        void GetDownloadList(int repositoryID, string mapPath, string layerPath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet queryOptions);
        void Download(int repositoryID, string mapPath, string layerPath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet downloadOptions);
        /// <summary>
        /// Gives back two values, the int return and the BSTR statusCode, which the runtime frees
        /// after copying.
        /// </summary>
        int ExportRasterAnalyze(string dataConnectionXml, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string statusCode);
        /// <summary>
        /// If pCallback is a managed object, the runtime exposes it to native code through a COM
        /// callable wrapper, so the native side can call back into managed code during the call.
        /// </summary>
        void ExportRaster(int repositoryID, string mapPath, string layerPath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pDownloadOptions, ArcGIS.Desktop.Internal.DesktopService._IRasterStatusCallback pCallback);
        /// <summary>
        /// XY and Z each take a WKID int and a WKT string, for both the source and the target.
        /// isTransformRequired is an unannotated bool, so it marshals as a pointer to a
        /// VARIANT_BOOL.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryDatumTransformations(int sourceXYWkid, string sourceXYWkt, int sourceZWkid, string sourceZWkt, int targetXYWkid, string targetXYWkt, int targetZWkid, string targetZWkt, string envelope, out bool isTransformRequired);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryVerticalDatumTransformations(int sourceXYWkid, string sourceXYWkt, int sourceZWkid, string sourceZWkt, int targetXYWkid, string targetXYWkt, int targetZWkid, string targetZWkt, string envelope, out bool isTransformRequired);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GenerateOutputDatasetName(string dir, string filename, string extension);
        /// <summary>
        /// Here the ItemInfoValue struct is passed by value, unlike the ref form above; the native
        /// signature must take the struct the same way.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool HasMultidimensionalInfo(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryDatasetMultidimensionalInfo(string dataConnectionXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string UpdateMosaicDatasetMDInfo(string dataConnectionXml);
        void UpdateMultidimensionalInfo(int repositoryID, string dataConnectionXML, string updatedMdimInfoPropsJSON);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetMosaicInfo(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfoValue);
        /// <summary>
        /// Neither the string[] return nor the bool parameters are annotated; in a COM interface
        /// they default to a SAFEARRAY of BSTR and to VARIANT_BOOL.
        /// </summary>
        string[] QueryMosaicLayerPaths(int repositoryID, string mapPath, string layerPath, bool brokenPathOnly, bool foldersOnly, int pathDepth);
        /// <summary>
        /// The old and new path arrays cross as two separate SAFEARRAYs; nothing in the signature
        /// makes their lengths agree.
        /// </summary>
        void ApplyMosaicLayerPaths(int repositoryID, string mapPath, string layerPath, string queryString, string[] ppOldPathArray, string[] ppNewPathArray);
        string QueryMosaicLayerSelectionString(int repositoryID, string mapPath, string layerPath);
        string[] QueryMosaicDatasetPaths(string dataConnectionXml, bool brokenPathOnly, bool foldersOnly, int pathDepth);
        void ApplyMosaicDatasetPaths(int repositoryID, string dataConnectionXml, string queryString, string[] ppOldPathArray, string[] ppNewPathArray);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetWorkspacePathFromDataConnection(string dataConnectionXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetServiceConnectionFromURL(string serviceURL);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string OpenSideTableFromMosaicDataset(int repositoryID, string mapPath, string layerPath, int openOption);
        /// <summary>
        /// Each VT_UNKNOWN element is wrapped in its own runtime callable wrapper and cast to
        /// INativePropertySet through QueryInterface.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_UNKNOWN)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet[] GetProductDefinition(string productDefKeyword);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryRasterInfoForExport(string dataConnectionXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool HasPyramids(string dataConnectionXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool HasStatistcs(string dataConnectionXml);
        /// <summary>
        /// SafeArray without a SafeArraySubType takes its subtype from the element type, which for
        /// string is VT_BSTR.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray)]
        string[] QueryFieldValues(int repositoryID, string mapPath, string layerPath, string fieldName);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        bool IsMosaicDatasetAnalyzed(string mosaicConnectionXML);
        /// <summary>
        /// The elements are MosaicAnalysisResult structs, so that struct's field layout must match
        /// the native record layout for the array to convert.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray)]
        ArcGIS.Desktop.Internal.DesktopService.MosaicAnalysisResult[] GetMosaicAnalysisResults(string mosaicConnectionXML);
        void SelectAssociatedItemsForAnalysisResult(int repositoryID, string mapURI, string footprintLayerPath, string mosaicConnectionXML, ArcGIS.Desktop.Internal.DesktopService.esriMosaicAnalysisResultID resultID);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetRasterItemInfo(int repositoryID, string mapPath, string layerPath, int itemOID);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetRasterItemOrientationInfo(ArcGIS.Desktop.Internal.DesktopService.LayerURI layerURI, int itemOID);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetFieldValues(int repositoryID, string mapPath, string layerPath, string fieldName, int[] oids);
        void RemoveMosaicDatasetProperty(int repositoryID, ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, string property);
        /// <summary>
        /// An unannotated double[] return defaults to a SAFEARRAY of VT_R8.
        /// </summary>
        double[] CalculateCacheDiskSize(int repositoryID, string dataConnectionXml);
        void CreateMultidimensionalRasterLayer(int repositoryID, string mapPath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pMDRasterParams);
        /// <summary>
        /// An unannotated interface return marshals the same way as the UnmanagedType.Interface
        /// returns elsewhere in this interface.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryFocusedImageInfo(ArcGIS.Desktop.Internal.DesktopService.LayerURI layer);
        /// <summary>
        /// queryFilterHandle is a pointer-sized integer passed as is, 4 bytes in a 32-bit process
        /// and 8 in a 64-bit one.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_I4)]
        int[] GetCatalogItemIDs(int repositoryID, string mapPath, string layerPath, int viewerId, nint queryFilterHandle, bool onlyVisible);
        /// <summary>
        /// The handle comes back as a raw nint; the runtime does not wrap it or release it.
        /// </summary>
        nint GetISRasterTableHandle(int repositoryID, string mapPath, string layerPath);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetThumbnailForItem(int repositoryID, string mapPath, string layerPath, int oid);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSourcePathFromLayer(ArcGIS.Desktop.Internal.DesktopService.LayerURI layer);
        /// <summary>
        /// An object return defaults to VARIANT, so the managed type of the result depends on the
        /// variant type the native side sets.
        /// </summary>
        object GetImageSupportData(string dataConnectionXml, bool justCheckForIsd);
        string GetImageSupportDataByPath(string dataConnectionXml, string path);
        string GetImageSupportDataNodeDetails(string nodePath, string dataConnectionXml);
        string QueryImageInformation(string dataConnectionXml);
        /// <summary>
        /// x and y are plain doubles passed by value, together with a LayerURI and a data
        /// connection XML string.
        /// </summary>
        string QueryImagePixelInformation(ArcGIS.Desktop.Internal.DesktopService.LayerURI layer, string dataConnectionXml, double x, double y);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryACSMetadata(string cloudPath);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryBandMetadata(string dataConnectionXml);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryRasterMetadata(string dataConnectionXML);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QuerySARProperties(string dataConnectionXml);
    }
    #nullable restore
}
