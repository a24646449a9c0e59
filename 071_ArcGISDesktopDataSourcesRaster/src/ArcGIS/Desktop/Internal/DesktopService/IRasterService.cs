/*
 * Declares a second native raster COM interface, used through the same vtable-order dispatch as
 * the other DesktopService interfaces. It includes environment-setting queries and updates,
 * pyramid and statistics builds that report through a status callback, and cloud store and STAC
 * commands that pass strings in and out. It also has layer-addressed queries keyed by repository
 * or project ID and a map path, and spectral library readers. Geometries cross either as raw nint
 * handles or as string references. The four cloud folder calls at the end return unannotated
 * bools.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.CompilerServices;
    
    #nullable enable
    /// <summary>
    /// As with the other imports, the runtime casts a native object to this interface through
    /// QueryInterface for this Guid, and each method maps to the next vtable slot in declaration
    /// order.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Runtime.InteropServices.Guid("DB7A74A6-EA14-4960-A33C-2D7FE2579918")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IRasterService
    {
        /// <summary>
        /// Takes no arguments and returns the settings as an interface pointer, which the runtime
        /// wraps in a runtime callable wrapper.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryDefaultEnvironmentSettings();
        void UpdateDefaultEnvironmentSettings(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet pSettings);
        /// <summary>
        /// iiv is passed by ref, so the native side gets a pointer to the caller's ItemInfoValue.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryOptimizeForDisplaySettings(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        void BuildPyramids(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet settings, ArcGIS.Desktop.Internal.DesktopService._IRasterStatusCallback callback);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        void CalculateStatistics(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet settings, ArcGIS.Desktop.Internal.DesktopService._IRasterStatusCallback callback);
        /// <summary>
        /// command is an enum, which crosses as its underlying integer value; the enum's values
        /// must line up with the native ones.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ExecuteACSCommand(ArcGIS.Desktop.Internal.DesktopService.esriACSCommand command, string input);
        /// <summary>
        /// recursive is an unannotated bool and marshals as VARIANT_BOOL; the string[] result
        /// defaults to a SAFEARRAY of BSTR.
        /// </summary>
        string[] GetFilesFromACSPath(string path, string filter, bool recursive);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryLayerMultidimensionalInfo(ArcGIS.Desktop.Internal.DesktopService.LayerURI lyrURI);
        /// <summary>
        /// Unlike QueryLayerMultidimensionalInfo, which takes a LayerURI and returns a BSTR, this
        /// method addresses the layer by repositoryID, mapPath and layerPath and returns a property
        /// set.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet QueryMultidimensionalInfo(int repositoryID, string mapPath, string layerPath);
        /// <summary>
        /// The geometry argument here is a string, not the nint handles used by the other geometry
        /// calls in this interface.
        /// </summary>
        string[] QueryFieldValuesAtLocation(string geometry, int repositoryID, string mapPath, string layerPath, string fieldName);
        bool HasMultidimensionalTranspose(int repositoryID, string mapPath, string layerPath);
        void ValidateCCDC(int repositoryID, string mapPath, string layerPath, string dimension);
        /// <summary>
        /// MinimumObservations is a plain 32-bit int passed by value, after the same layer triple
        /// and dimension string that ValidateCCDC takes.
        /// </summary>
        void ValidateLandTrendr(int repositoryID, string mapPath, string layerPath, string dimension, int MinimumObservations);
        /// <summary>
        /// Returns nothing and has no out parameters, so anything it reports back can only arrive
        /// through the sync callback. fPaths and dPaths cross as separate SAFEARRAYs of BSTR.
        /// </summary>
        void QueryRasterDatasetInfoForUploader(string[] fPaths, string[] dPaths, int batchsize, ArcGIS.Desktop.Internal.DesktopService._IRasterDatasetInfoCallback sync);
        /// <summary>
        /// files is a single string, not an array; dstFolder and optContainerPath follow it, and
        /// progress goes through the sync object.
        /// </summary>
        void TransferFiles(string files, string dstFolder, string optContainerPath, ArcGIS.Desktop.Internal.DesktopService._IRasterTaskProgressorSync sync);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string StageMDForPublishingAsHostedImageryLayer(string input, ArcGIS.Desktop.Internal.DesktopService._IRasterDatasetInfoCallback sync);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ExecuteSTACCommand(ArcGIS.Desktop.Internal.DesktopService.esriSTACCommand command, string input);
        /// <summary>
        /// stacItems and selectedAssets are separate string arrays, each marshaled as its own
        /// SAFEARRAY.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string AddSTACItemsAsMosaicToMap(int repositoryID, string mapPath, string astacFilename, string[] stacItems, string[] selectedAssets);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string AddSTACItemToMap(int repositoryID, string mapPath, string groupLayerName, string stacItemName, string astacFilename, string[] selectedAssets, string stacItemPathOrJSON);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string CreateCompositeBandRftXmlForAssets(string rftName, string[] selectedAssets);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetValidCloudStoragePathFromList(string[] paths);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSTACItemJson(string astacPath, string url);
        /// <summary>
        /// geometry is a raw pointer-sized value passed unchanged; QueryGeometryFromBinaryReference
        /// below returns the same kind of nint from a string reference.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string CreateBinaryReferenceForGeometry(int projectID, string mapPath, string layerPath, nint geometry);
        nint QueryGeometryFromBinaryReference(int repositoryID, string mapPath, string layerPath, string geometryURI);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSTACObject(string astacPath, string objectPath);
        /// <summary>
        /// The bool return has no I1 annotation, so it marshals as VARIANT_BOOL, unlike the I1
        /// returns in the other DesktopService interfaces; the native return type must match this
        /// width.
        /// </summary>
        bool CreateWorkspace(string path);
        /// <summary>
        /// The password crosses as a plain BSTR, the same as every other string argument.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetPDFOptions(string path, string password);
        void CreatePDFRasterLayer(int projectID, string mapPath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet options);
        string CreateHyperspectralRasterLayer(int projectID, string mapPath, ArcGIS.Desktop.Internal.DesktopService.INativePropertySet options);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUSGSSpectralLibrary(string path);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUSGSSpecLibSensor(string sensorPath);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetUSGSSpecLibSample(string samplePath);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetESRIpectralLibrary(string path);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetENVISpectralLibrary(string path);
        /// <summary>
        /// geometry is again a raw nint handle, passed together with both a layer path and data
        /// connection XML.
        /// </summary>
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryImageGeometryBandValues(int projectID, string mapPath, string layerPath, string dataConnectionXml, nint geometry);
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string QueryImageSensorAndBandMetadata(string dataConnectionXml);
        // The cloud store's folders (a connection file's path with the folder under it).
        bool CloudFolderExists(string folder);
        /// <summary>
        /// The bool results of this call and the two after it marshal as VARIANT_BOOL.
        /// </summary>
        bool CreateCloudFolder(string folder);
        bool DeleteCloudFolder(string folder);
        /// <summary>
        /// Takes both the old and the new folder path as separate strings.
        /// </summary>
        bool RenameCloudFolder(string oldPath, string newPath);
    }
    #nullable restore
}
