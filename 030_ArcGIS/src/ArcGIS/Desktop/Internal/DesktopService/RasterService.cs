/*
 * Declares two native COM interfaces. IRasterService covers default environment settings, pyramid
 * and statistics builds that report through _IRasterStatusCallback, cloud storage commands and
 * folders, multidimensional checks, STAC commands and layer creation, spectral libraries, and PDF
 * and hyperspectral layers. IRasterTypeService lists raster types and reads or updates their
 * parameters, camera and frame tables and trajectory data. Its CreateNativePropertySet yields the
 * property-set type that many of these methods take as input. Uploader queries and staging report
 * through _IRasterDatasetInfoCallback, and file transfer reports through
 * _IRasterTaskProgressorSync.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using System.Runtime.InteropServices.ComTypes;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
/// <summary>
/// Members map to native vtable slots in the order written, so a member may be added at the end
/// only if the native interface adds it there too.
/// </summary>
[ComImport]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
[Guid("DB7A74A6-EA14-4960-A33C-2D7FE2579918")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IRasterService
{
	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryDefaultEnvironmentSettings();
	
	/// <summary>
	/// Takes the same INativePropertySet type that QueryDefaultEnvironmentSettings returns.
	/// </summary>
	void UpdateDefaultEnvironmentSettings([MarshalAs(UnmanagedType.Interface)] INativePropertySet pSettings);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryOptimizeForDisplaySettings(ref ItemInfoValue iiv);

	/// <summary>
	/// iiv goes by ref as a pointer to the caller's ItemInfoValue. settings and callback go to
	/// native code as interface pointers, and the callback is an object the caller implements.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	void BuildPyramids(ref ItemInfoValue iiv, [MarshalAs(UnmanagedType.Interface)] INativePropertySet settings, [MarshalAs(UnmanagedType.Interface)] _IRasterStatusCallback callback);

	[return: MarshalAs(UnmanagedType.I1)]
	void CalculateStatistics(ref ItemInfoValue iiv, [MarshalAs(UnmanagedType.Interface)] INativePropertySet settings, [MarshalAs(UnmanagedType.Interface)] _IRasterStatusCallback callback);

	/// <summary>
	/// command crosses as the enum's integer value, so the member order of esriACSCommand must
	/// match the native numbering.
	/// </summary>
	[return:MarshalAs(UnmanagedType.BStr)]
	string ExecuteACSCommand(esriACSCommand command, string input);

	/// <summary>
	/// Has no MarshalAs, so the returned string[] uses default COM array marshaling: a SafeArray
	/// whose element type is inferred from string. recursive is an unmarked bool.
	/// </summary>
	string[] GetFilesFromACSPath(string path, string filter, bool recursive);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ACSValidate(string cloudUIJSON);

	/// <summary>
	/// Unlike the I1-marked results in the other interfaces, this bool uses default boolean
	/// marshaling, as do CreateWorkspace, IsHyperspectralProductSupported and the cloud folder
	/// methods below.
	/// </summary>
	bool ACSSaveToFile(string cloudUIJSON, string filePath);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ACSLoadFromFile(string filePath);

	string[] ACSGetBucketNames(string cloudUIJSON);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet ACSGetRegionsAndEndpoints(string provider);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet ACSGetAdvancedOptions(string provider);

	string[] ACSOAuthList(string provider);

	/// <summary>
	/// Multidimensional info is queried here by LayerURI and returned as a BSTR. The next method
	/// takes a repositoryID, mapPath and layerPath triple and returns a property set.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryLayerMultidimensionalInfo(LayerURI lyrURI);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryMultidimensionalInfo(int repositoryID, string mapPath, string layerPath);

	string[] QueryFieldValuesAtLocation(string geometry, int repositoryID, string mapPath, string layerPath, string fieldName);

	bool HasMultidimensionalTranspose(int repositoryID, string mapPath, string layerPath);

	/// <summary>
	/// Returns void, so a failed check can reach the caller only as an exception. Its HResult can
	/// be compared with RasterServiceErrorCodes, several of whose names mention CCDC and
	/// LandTrendr.
	/// </summary>
	void ValidateCCDC(int repositoryID, string mapPath, string layerPath, string dimension);

	void ValidateLandTrendr(int repositoryID, string mapPath, string layerPath, string dimension, int MinimumObservations);

	/// <summary>
	/// fPaths and dPaths are separate arrays with no length tie on the managed side. The only
	/// method sync offers is OnRequestedInfo, which takes one string.
	/// </summary>
	void QueryRasterDatasetInfoForUploader(string[] fPaths, string[] dPaths, int batchsize, _IRasterDatasetInfoCallback sync);

	/// <summary>
	/// files is a single string, not an array. optContainerPath is explicitly a BSTR, and sync is a
	/// _IRasterTaskProgressorSync.
	/// </summary>
	void TransferFiles(string files, string dstFolder, [MarshalAs(UnmanagedType.BStr)] string optContainerPath, _IRasterTaskProgressorSync sync);

	[return: MarshalAs(UnmanagedType.BStr)]
	string StageMDForPublishingAsHostedImageryLayer(string input, _IRasterDatasetInfoCallback sync);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ExecuteSTACCommand(esriSTACCommand command, string input);

	[return: MarshalAs(UnmanagedType.BStr)]
	string AddSTACItemsAsMosaicToMap(int repositoryID, string mapPath, string astacFilename, string[] stacItems, string[] selectedAssets);

	[return: MarshalAs(UnmanagedType.BStr)]
	string AddSTACItemToMap(int repositoryID, string mapPath, string groupLayerName, string stacItemName, string astacFilename, string[] selectedAssets, string stacItemPathOrJSON);

	[return: MarshalAs(UnmanagedType.BStr)]
	string CreateCompositeBandRftXmlForAssets(string rftName, string[] selectedAssets);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetValidCloudStoragePathFromList(string[] paths);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSTACItemJson(string astacPath, string url);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryScientificDataAssetFromSTACItem(string stacItemUrlOrJson);

	/// <summary>
	/// Geometry goes in here as a raw IntPtr with projectID. Its counterpart
	/// QueryGeometryFromBinaryReference takes repositoryID and hands back a raw IntPtr that the
	/// marshaler does not manage.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string CreateBinaryReferenceForGeometry(int projectID, string mapPath, string layerPath, IntPtr geometry);

	IntPtr QueryGeometryFromBinaryReference(int repositoryID, string mapPath, string layerPath, string geometryURI);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSTACObject(string astacPath, string objectPath);

	bool CreateWorkspace(string path);

	/// <summary>
	/// Has no return attribute, so default interface marshaling applies. The password crosses as a
	/// plain BSTR.
	/// </summary>
	INativePropertySet GetPDFOptions(string path, string password);

	void CreatePDFRasterLayer(int projectID, string mapPath, INativePropertySet options);

	bool IsHyperspectralProductSupported(string path);

	string[] GetProducts(string path);

	string CreateHyperspectralRasterLayer(int projectID, string mapPath, INativePropertySet options);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetUSGSSpectralLibrary(string path);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetUSGSSpecLibSensor(string sensorPath);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetUSGSSpecLibSample(string samplePath);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetESRISpectralLibrary(string path);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetENVISpectralLibrary(string path);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryImageGeometryBandValues(int projectID, string mapPath, string layerPath, string dataConnectionXml, IntPtr geometry);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QueryImageSensorAndBandMetadata(string dataConnectionXml);

	/// <summary>
	/// The SafeArray of VT_R8 becomes a managed double[].
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
	double[] QueryAverageReflectancePerBand(string targetSpectralLibraryJO);

	[return: MarshalAs(UnmanagedType.BStr)]
	string RemoveContinuumFromSpectralLibrary(string targetSpectralLibraryJOStr);

	[return: MarshalAs(UnmanagedType.BStr)]
	string ToWebImageryLayerDefinition(LayerURI layerURI, string optFile);

	bool CloudFolderExists(string folder);

	bool CreateCloudFolder(string folder);

	bool DeleteCloudFolder(string folder);

	bool RenameCloudFolder(string oldPath, string newPath);

	/// <summary>
	/// Returns an int as its value and a warning string through the out BSTR, apart from any
	/// HRESULT failure.
	/// </summary>
	int SuggestVCS(string srsXml, [MarshalAs(UnmanagedType.BStr)] out string warning);
}

[ComImport]
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("CB7A1CAB-6594-4306-969B-11452AA1B717")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IRasterTypeService
{
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] QueryRasterTypeNames();

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryRasterTypeParameters(string rasterTypeName, string dataConnectionXml);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryUpdatedRasterTypeParameters(string rasterTypeName, string dataConnectionXml, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pCurrentProperties);

    [return: MarshalAs(UnmanagedType.BStr)]
    string SetRasterTypeParameters(string inRasterTypeName,
        [MarshalAs(UnmanagedType.Interface)] INativePropertySet pParameters,
        string outRasterTypeName);

	/// <summary>
	/// Returns a property set created on the native side, which callers can fill and pass to
	/// methods such as SetRasterTypeParameters or QueryUpdatedRasterTypeParameters.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet CreateNativePropertySet();

	[return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet QueryVariables(string inVariableFilePath, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pGDALProperties);

	/// <summary>
	/// gribTabPaths is the only parameter in these interfaces marked [In]. The method returns void,
	/// so any output can reach the caller only through the property-set objects passed in.
	/// </summary>
	void GetUpdatedVariableNames([MarshalAs(UnmanagedType.BStr), In] string gribTabPaths, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pVariables,
        [MarshalAs(UnmanagedType.Interface)] INativePropertySet pGDALProperties);

    double GetCellSpacing([MarshalAs(UnmanagedType.BStr)]string pVariableName, [MarshalAs(UnmanagedType.Interface)]INativePropertySet pGDALMetadata);

    [return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet GetRasterTypeDataSourceInfo(string inRasterTypeName);

    [return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet GetUAVCameraParameters(string inCameraFilePath);

	/// <summary>
	/// The camera is matched by make, model, focal length, and an image size given as columns and
	/// rows.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet GetClosestMatchCameraParameters(string cameraMake, string cameraModel, double focalLength, int columns, int rows);

	[return: MarshalAs(UnmanagedType.BStr)]
	string TryGetInfoFromFramesTable(string frameTablePath);

	[return: MarshalAs(UnmanagedType.BStr)]
	string TryGetFrameCameraParameters(string cameraTablePath, [MarshalAs(UnmanagedType.SafeArray)] string[] cameraIDs);

	[return: MarshalAs(UnmanagedType.BStr)]
	string SaveFramesTableWithUpdatedSR(string wksGDBPath, string frTable, string wkidStr);

	/// <summary>
	/// I1 makes this a one-byte native boolean, matching the other I1-marked results.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	bool IsCloudStorage(string uri);

	[return: MarshalAs(UnmanagedType.Interface)]
    INativePropertySet QueryTrajectoryInfo(string filePath);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] QueryTrajectoryTypeNames();

	[return: MarshalAs(UnmanagedType.BStr)]
	string QuerySensorDataSR(string inFolder, string rasterType);

	/// <summary>
	/// rasterTypeNames is an unmarked string[], so it goes as a SafeArray by default, while the
	/// result is an explicit BSTR SafeArray.
	/// </summary>
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] CanOpen(string path, string[] rasterTypeNames);
}
}
