/*
 * Declares the managed side of a native COM interface for raster questions: data-source and raster
 * info, spatial references and datum transformations, mosaic dataset defaults, paths and analysis,
 * export and download, and multidimensional and metadata queries. Each call crosses into native
 * code. Strings go as BSTRs and property bags as INativePropertySet pointers, and items are named
 * by connection XML, by an ItemInfoValue, by a LayerURI or by a repositoryID, mapPath and
 * layerPath triple. No method uses PreserveSig, so a failing HRESULT reaches the caller as an
 * exception instead of a return value.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
/// <summary>
/// The runtime calls these members by vtable slot in the order written, after the IUnknown slots.
/// Adding, removing or reordering a member, or changing a parameter's type or marshaling, breaks
/// every later call unless the native interface changes in exactly the same way.
/// </summary>
[ComImport]
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("F4312563-5823-43A6-9509-5DDC5E1949E6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IRasterPropertiesService
{
	/// <summary>
	/// pOverridenProperties has no MarshalAs, but as an interface-typed parameter it still goes as
	/// an interface pointer by default. The result is a separate property set returned by the
	/// native side.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryAllDataSourceInfo(string dataConnectionXml, INativePropertySet pOverridenProperties);

	/// <summary>
	/// Writes rather than reads, and returns void, so the only sign of failure is an exception.
	/// </summary>
	void UpdateRasterInfo(int repositoryID, string dataConnectionXml, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pRasterInfo);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QuerySpatialReferenceInfo(int srFactoryCode, string wkt);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QuerySpatialReference(string path);

	/// <summary>
	/// Returns two results through out parameters: the mean cell size as an 8-byte double, and its
	/// unit as a BSTR that the marshaler turns into a managed string.
	/// </summary>
	void QueryMeanCellSizeFromDatasetPath(string datasetURI, [MarshalAs(UnmanagedType.R8)] out double meanCellSize, [MarshalAs(UnmanagedType.BStr)] out string cellSizeUnit);

	/// <summary>
	/// I1 declares a one-byte native boolean. Without it the runtime would read a wider boolean, so
	/// the attribute must stay in step with the native signature.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	bool IsTransformationNeeded(string sourceSRWkt, string targetSRWkt);

	/// <summary>
	/// The source list and the result both cross as one-dimensional SafeArrays of BSTR, one element
	/// per managed string.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] GetAllGeoTransformations(
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] srcSRWkts,
		string targetSRWkt,
		string extentXml);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryMosaicDatasetDefaults(string dataConnectionXml);

	void UpdateMosaicDatasetDefaults(int repositoryID, string dataConnectionXml, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pNewDefaults);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryRasterInfo(string dataConnectionXml, INativePropertySet pOverridenProperties);

	/// <summary>
	/// fieldTypes crosses as a SafeArray of 4-byte integers, so the native side sees the same int
	/// values in the same order.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] QueryRasterAttributeTableFields(string dataConnectionXml, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] fieldTypes);

	/// <summary>
	/// Each element of the returned SafeArray is a VARIANT that the runtime converts to the managed
	/// type matching its variant type, so callers must check each element's type rather than assume
	/// one.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
	object[] QueryUniqueValues(string dataConnectionXml, string fieldName);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet GetFunctionProperties(string funtionTemplateXml);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QuerySpatialReferenceName(int xyWkid, string XYWkt, int ZWkid, string ZWkt);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QuerySRNameFromSRInfo(string srFactoryCodeOrWkt);

	/// <summary>
	/// itemInfo goes by ref, so native code gets a pointer to the caller's structure.
	/// HasMultidimensionalInfo, GetMosaicInfo and RemoveMosaicDatasetProperty take the same type by
	/// value instead.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryDatasetExtent(ref ItemInfoValue itemInfo);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetClippingGeometry(ref ItemInfoValue itemInfoVal, string rasterSRXml);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryDatasetExtentFromDataConnection(string dataConnectionXml);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetClippingGeometryFromDataConnection(string dataConnectionXml, string rasterSRXml);

	/// <summary>
	/// The input cell size goes in as inCX and inCY, and the projected pair comes back through
	/// outCX and outCY.
	/// </summary>
	void ProjectCellSize(double inCX, double inCY, string srcSRXml, string destSRXml, string extentXml, out double outCX, out double outCY);

	void GetDownloadList(int repositoryID, string mapPath, string layerPath, INativePropertySet queryOptions);

	void Download(int repositoryID, string mapPath, string layerPath, INativePropertySet downloadOptions);

	/// <summary>
	/// The int is the method's own return value, not the HRESULT, which the runtime consumes. The
	/// status string arrives separately through the out BSTR.
	/// </summary>
	int ExportRasterAnalyze(string dataConnectionXml, [MarshalAs(UnmanagedType.BStr)] out string statusCode);

	/// <summary>
	/// pCallback is handed to native code as an interface pointer to an _IRasterStatusCallback
	/// implemented by the caller.
	/// </summary>
	void ExportRaster(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pDownloadOptions, [MarshalAs(UnmanagedType.Interface)] _IRasterStatusCallback pCallback);

	/// <summary>
	/// Source and target are each given as an XY pair and a Z pair of well-known ID and WKT.
	/// isTransformRequired is an unmarked out bool, so it uses the runtime's default boolean
	/// marshaling rather than the one-byte form used elsewhere in this interface.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryDatumTransformations(
		int sourceXYWkid, string sourceXYWkt, int sourceZWkid, string sourceZWkt,
		int targetXYWkid, string targetXYWkt, int targetZWkid, string targetZWkt,
		string envelope,
		out bool isTransformRequired);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryVerticalDatumTransformations(
		int sourceXYWkid, string sourceXYWkt, int sourceZWkid, string sourceZWkt,
		int targetXYWkid, string targetXYWkt, int targetZWkid, string targetZWkt,
		string envelope,
		out bool isTransformRequired);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GenerateOutputDatasetName(string dir, string filename, string extension);

	[return: MarshalAs(UnmanagedType.I1)]
	bool HasMultidimensionalInfo(ItemInfoValue itemInfoValue);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryDatasetMultidimensionalInfo(string dataConnectionXml);

	[return: MarshalAs(UnmanagedType.BStr)]
	string UpdateMosaicDatasetMDInfo(string dataConnectionXml);

	void UpdateMultidimensionalInfo(
		int repositoryID,
		string dataConnectionXML,
		string updatedMdimInfoPropsJSON);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet GetMosaicInfo(ItemInfoValue itemInfoValue);

	/// <summary>
	/// The two bool parameters carry no MarshalAs, so they also use default boolean marshaling.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] QueryMosaicLayerPaths(
		int repositoryID,
		string mapPath,
		string layerPath,
		bool brokenPathOnly,
		bool foldersOnly,
		int pathDepth);

	/// <summary>
	/// The old and new path arrays are marshaled as two independent BSTR SafeArrays, so nothing on
	/// the managed side ties their lengths or order together.
	/// </summary>
	void ApplyMosaicLayerPaths(
		int repositoryID,
		string mapPath,
		string layerPath,
		string queryString,
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ppOldPathArray,
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ppNewPathArray);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryMosaicLayerSelectionString(int repositoryID, string mapPath, string layerPath);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] QueryMosaicDatasetPaths(string dataConnectionXml, bool brokenPathOnly, bool foldersOnly, int pathDepth);

	void ApplyMosaicDatasetPaths(int repositoryID, string dataConnectionXml, string queryString,
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ppOldPathArray,
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] ppNewPathArray);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetWorkspacePathFromDataConnection(string dataConnectionXml);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetServiceConnectionFromURL(string serviceURL);

	[return: MarshalAs(UnmanagedType.BStr)]
	string OpenSideTableFromMosaicDataset(int repositoryID, string mapPath, string layerPath, [MarshalAs(UnmanagedType.I4)] int openOption);

	/// <summary>
	/// The SafeArray holds IUnknown pointers. The runtime wraps each one and casts it to
	/// INativePropertySet, and that cast fails for any element that does not support the interface.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
	INativePropertySet[] GetProductDefinition(string productDefKeyword);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryRasterInfoForExport(string dataConnectionXml);

	[return: MarshalAs(UnmanagedType.I1)]
	bool HasPyramids(string dataConnectionXml);

	[return: MarshalAs(UnmanagedType.I1)]
	bool HasStatistcs(string dataConnectionXml);

	/// <summary>
	/// No SafeArraySubType is given, so the runtime derives it from the managed element type,
	/// string, and the elements are BSTRs.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray)]
	string[] QueryFieldValues(
		int repositoryID,
		string mapPath,
		string layerPath,
		string fieldName);

	[return: MarshalAs(UnmanagedType.I1)]
	bool IsMosaicDatasetAnalyzed(string mosaicConnectionXML);

	/// <summary>
	/// The elements come back as a SafeArray of structures, so MosaicAnalysisResult's field order
	/// and field marshaling must match the native record exactly.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray)]
	MosaicAnalysisResult[] GetMosaicAnalysisResults(string mosaicConnectionXML);

	void SelectAssociatedItemsForAnalysisResult(
		int repositoryID,
		string mapURI,
		string footprintLayerPath,
		string mosaicConnectionXML,
		esriMosaicAnalysisResultID resultID);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet GetRasterItemInfo(
		int repositoryID,
		string mapPath,
		string layerPath,
		[MarshalAs(UnmanagedType.I4)] int itemOID);

	/// <summary>
	/// Takes a LayerURI structure by value in place of the repositoryID, mapPath and layerPath
	/// triple used by most layer methods here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetRasterItemOrientationInfo(LayerURI layerURI, int itemOID);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] GetFieldValues(
		int repositoryID,
		string mapPath,
		string layerPath,
		string fieldName,
		[MarshalAs(UnmanagedType.SafeArray)] int[] oids);

	void RemoveMosaicDatasetProperty(int repositoryID, ItemInfoValue itemInfo, string property);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
	double[] CalculateCacheDiskSize(int repositoryID, string dataConnectionXml);

	void CreateMultidimensionalRasterLayer(int repositoryID, string mapPath, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pMDRasterParams);

	/// <summary>
	/// Has no return attribute, but an interface return type still comes back as an interface
	/// pointer by default.
	/// </summary>
	INativePropertySet QueryFocusedImageInfo(LayerURI layer);

	/// <summary>
	/// queryFilterHandle is passed as a raw pointer that the marshaler neither wraps nor releases.
	/// onlyVisible is an unmarked bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
	int[] GetCatalogItemIDs(int repositoryID, string mapPath, string layerPath, int viewerId, IntPtr queryFilterHandle, bool onlyVisible);

	/// <summary>
	/// Returns a raw IntPtr that the marshaler neither wraps nor releases.
	/// </summary>
	IntPtr GetISRasterTableHandle(int repositoryID, string mapPath, string layerPath);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetThumbnailForItem(int repositoryID, string mapPath, string layerPath, int oid);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSourcePathFromLayer(LayerURI layer);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryACSMetadata(string cloudPath);

	[return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet QueryBandMetadata(string dataConnectionXml);
    
    [return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet QueryRasterMetadata(string dataConnectionXML);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QuerySARProperties(string dataConnectionXml);
}
}
