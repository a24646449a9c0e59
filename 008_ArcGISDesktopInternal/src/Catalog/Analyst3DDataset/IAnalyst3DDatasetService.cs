/*
 * Declares the COM contract through which managed catalog code calls a native service for LAS, TIN
 * and terrain datasets. The interface is imported as an IUnknown interface, so the order of its
 * members fixes their vtable slots. Members must not be reordered, inserted or removed without a
 * matching change on the native side. Most LAS and terrain queries take the item by ref and return
 * an INativePropertySet, the kind of key/value set the LasUtils loaders read, while TIN calls
 * address a layer by repository ID and layer URI. Bool parameters tagged I1 are marshaled as one
 * byte.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset
{
    /// <summary>
    /// This is an internal interface.
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable CA1003 // Use generic event handler instances
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("6F674E98-8170-4EBE-8C5D-5948CCEAAC18")]
    public interface IAnalyst3DDatasetService
#pragma warning restore CA1003 // Use generic event handler instances
    {
        // Valid for all datasets
        void ResetDataset();
        void SaveDataset();
        bool QueryDatasetDirty();
        /// <summary>
        /// Takes the item by value, unlike most LAS calls that pass it by ref, together with a
        /// project ID and a map path.
        /// </summary>
        void UpdateLayers(ItemInfoValue itemInfoValue, int projectID, string mapPath);

        // LAS dataset
        INativePropertySet GetLasDatasetDisplayPropertiesFromItemInfo(ref ItemInfoValue itemInfoValue);
        /// <summary>
        /// sizeInBytes is an out value, while sizeString is ref and so must be assigned by the
        /// caller before the call.
        /// </summary>
        void CalculateLasDatasetUncompressedSize(ref ItemInfoValue itemInfoValue, out double sizeInBytes, ref string sizeString);
        void UpdateLasDatasetUseRelativePath(ref ItemInfoValue itemInfoValue, [MarshalAs(UnmanagedType.I1)] bool bRelativePath);
        INativePropertySet GetLasDatasetStatsFromItemInfo(ref ItemInfoValue itemInfoValue);
        INativePropertySet CalculateLasStatistics(ref ItemInfoValue itemInfoValue, [MarshalAs(UnmanagedType.I1)] bool bForce);
        INativePropertySet GetLasFilesStatsFromItemInfo(ref ItemInfoValue itemInfoValue, [MarshalAs(UnmanagedType.I1)] bool bShowFullPath);
        INativePropertySet GetLasFileDetailsStatsFromItemInfo(ref ItemInfoValue itemInfoValue, long fileIndex);
        /// <summary>
        /// fileIndices carries a batch of file indexes, whereas the single-file details query takes
        /// one long index.
        /// </summary>
        INativePropertySet CalculateLasFilesDetailsStatistics(ref ItemInfoValue itemInfoValue, long[] fileIndices, bool bForce);
        INativePropertySet AddFilesToLasDataset(ref ItemInfoValue itemInfoValue, string[] fileNames);
        INativePropertySet AddFoldersToLasDataset(ref ItemInfoValue itemInfoValue, string[] folderNames);
        INativePropertySet RemoveFilesFromLasDataset(ref ItemInfoValue itemInfoValue, string[] fileFolders);
        INativePropertySet GetLasDatasetSurfaceConstraintsFromItemInfo(ref ItemInfoValue itemInfoValue);
        INativePropertySet RemoveSurfaceConstraintsFromLasDataset(ref ItemInfoValue itemInfoValue, string[] constraintIDs);
        /// <summary>
        /// Returns its three results through out parameters instead of a property set.
        /// </summary>
        void QueryLasDatasetSurfaceConstraintFeatureClassInfo(ref ItemInfoValue itemInfoValue, out string[] fieldNames, out int defaultSelIndex, out long geometryType);
        /// <summary>
        /// Takes two items, the dataset and the constraint source; the surfaceType value can be
        /// looked up from a user-chosen label through GeneralUtils.StringToSurfaceTypeDict.
        /// </summary>
        INativePropertySet AddSurfaceConstraintToLasDataset(ref ItemInfoValue datasetIIV, ref ItemInfoValue constraintIIV, string fieldName, esriTinSurfaceType surfaceType);
        INativePropertySet GetLasDatasetCoordinateSystemFromItemInfo(ref ItemInfoValue itemInfoValue);
        void UpdateLasDatasetSpatialReference(ref ItemInfoValue itemInfoValue, string spatialRefXml);
        string CreateEmptyLasDataset(string parentPath);

        // TIN dataset
        ITinDatasetInterop QueryTinLayerDataset(int repositoryID, string layerURI);
        /// <summary>
        /// Passes the item by value, unlike the other TIN property calls that take it by ref.
        /// </summary>
        ITinDatasetInterop QueryTinDataset(int repositoryID, ItemInfoValue pIIV);
        INativePropertySet GetTinDatasetProperties(ref ItemInfoValue itemInfoValue);
        INativePropertySet GetTinDatasetExtent(ref ItemInfoValue itemInfoValue);
        string GetTinDatasetSpatialReference(ref ItemInfoValue itemInfoValue);
        void UpdateTinDataset(ref ItemInfoValue itemInfoValue, string spatialRefXml);
        bool GetTinIsConstrainedDelaunay(int repositoryID, string layerURI);
        bool GetTinIsEditable(int repositoryID, string layerURI);

        //Terrain dataset
        INativePropertySet GetTerrainDatasetProperties(ref ItemInfoValue itemInfoValue);
        INativePropertySet GetTerrainDataSources(ref ItemInfoValue itemInfoValue);
        INativePropertySet GetTerrainPyramidLevels(ref ItemInfoValue itemInfoValue);
        INativePropertySet GetTerrainDatasetExtent(ref ItemInfoValue itemInfoValue);
        string GetTerrainDatasetSpatialReference(ref ItemInfoValue itemInfoValue);
        
        // TIN/LAS dataset edit session creation
        bool TinDatasetStartEditing(int repositoryID, string layerURI);
        /// <summary>
        /// viewerId is a long here and in discard-edits, but an int in the edit operations below.
        /// </summary>
        void TinDatasetStopEditing(int repositoryID, string layerURI, long viewerId, bool bSave);

        // TIN/LAS dataset save method
        void TinDatasetSave(int repositoryID, string layerURI);

        //TIN/LAS dataset saveAs
        bool TinDatasetSaveAs(int repositoryID, string layerURI, string outputPath);

        // TIN/LAS dataset discard edits
        void TinDatasetDiscardEdits(int repositoryID, string layerURI, long viewerId);

        // TIN/LAS dataset edit operations
        void TinDatasetAddNode(int repositoryID, string layerURI, int viewerId, string pntxml, TinPointHeightSource heightSource, double height);
        void TinDatasetAddBreakline(int repositoryID, string layerURI, int viewerId, string linexml, TinLineType lineType, TinLineHeightSource heightSource, double height);
        void TinDatasetConnectNodes(int repositoryID, string layerURI, int viewerId, string linexml, TinLineType lineType);
        void TinDatasetSwapEdge(int repositoryID, string layerURI, int viewerId, string pntxml);
        void TinDatasetModifyDataArea(int repositoryID, string layerURI, int viewerId, string polygonxml, TinDataAreaMask mask, TinDataAreaSelectionMethod selectionMethod);

        void TinDatasetDeleteNode(int repositoryID, string layerURI, int viewerId, string pntxml);

        // Utilities
        void SetTinAsConstrainedDelaunay(int repositoryID, string layerURI);

        /// <summary>
        /// overlayId is ref, so it carries a value in and can carry a different one back.
        /// </summary>
        void HilightTinElement(int repositoryID, string layerURI, int viewerId, esriTinElementType elemType, string colorXML, double x, double y, ref long overlayId);

        /// <summary>
        /// x, y and z are all ref, which lets the callee replace the input position with the
        /// result.
        /// </summary>
        void QueryClosestTinNodePosition(int repositoryID, string layerURI, ref double x, ref double y, ref double z);

        double InterpolateZOnTinSurface(int repositoryID, string layerURI, double x, double y);
    }
}
