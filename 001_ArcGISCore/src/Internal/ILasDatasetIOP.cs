/*
 * Declares a COM interface for querying a LAS dataset through its native handle: name, sizes and
 * counts, per-file details, surface constraints, class codes and returns, estimates, point lookup,
 * point retrieval and pyramid state. Areas are passed as geometry XML strings, not geometry
 * handles. The point count and sizes come back as doubles rather than integers.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("EEA756DE-2C92-49BF-9455-0F7423D813A6")]
internal interface ILasDatasetIOP
{

    string LasDataset_GetName(IntPtr lasDatasetHandle);
    double LasDataset_GetPointCount(IntPtr lasDatasetHandle);
    double LasDataset_GetSize(IntPtr lasDatasetHandle);
    double LasDataset_GetUncompressedSize(IntPtr lasDatasetHandle);
    void LasDataset_GetFileCounts(IntPtr lasDatasetHandle, out int pLasFileCount, out int pZLasFileCount);
    /// <summary>
    /// File details come back column by column: one out array per attribute, with pFileCount
    /// returned alongside.
    /// </summary>
    void LasDataset_GetFileInfo(IntPtr lasDatasetHandle,
        out int pFileCount,
        out string[] arrayOfFileNames,
        out string[] arrayOfFilePaths,
        out int[] arrayOfMajorVersion,
        out int[] arrayOfMinorVersion,
        out int[] arrayOfPointFormat,
        out double[] arrayOfPointCount,
        out double[] arrayOfZMin,
        out double[] arrayOfZMax);

    int LasDataset_GetSurfaceConstraintCount(IntPtr lasDatasetHandle);

    /// <summary>
    /// Surface constraints use the same one-array-per-attribute layout, with surfaceConstraintCount
    /// alongside and the surface type as an int.
    /// </summary>
    void LasDataset_GetSurfaceConstraintInfo(IntPtr lasDatasetHandle,
        out int surfaceConstraintCount,
        out String[] arrayOfDataSourceNames,
        out String[] arrayOfWorkspacePaths,
        out String[] arrayOfUIDs,
        out String[] arrayOfHeightFields,
        out String[] arrayOfTagFields,
        out int[] arrayOfSurfaceTypes);

    void LasDataset_GetUniqueClassCodesAndReturns(
         IntPtr lasDatasetHandle, out int[] arrayOfClassCodes, out int[] arrayOfReturns);

    double LasDataset_EstimatePointCount(
        IntPtr lasDatasetHandle, string geometryXml);

    void LasDataset_EstimatePointSpacing(
        IntPtr lasDatasetHandle, string geometryXml, out double minSpacing, out double maxSpacing,
        out double meanSpacing);

    IntPtr LasDataset_GetLasPointInfo(IntPtr lasDatasetHandle, int fileIndex, double pointId);

    IntPtr[] LasDataset_GetLasPointInfos(IntPtr lasDatasetHandle, string geometryXml, double pointId);

    /// <summary>
    /// The include flags, class-code and return arrays, thinning factor and Z factor go to native
    /// code with the geometry XML. The result is a single native handle, unlike GetLasPointInfos,
    /// which returns an array.
    /// </summary>
    IntPtr LasDataset_GetLasPoints(
        IntPtr lasDatasetHandle, string geometryXml,
        bool includeKeyPoints, bool includeSyntheticPoints, bool includeOverlapPoints,
        bool includeWithheldPoints, int[] arrayOfClassCodes, int[] arrayOfReturns,
        Double dThinningFactor, double dZFactor);

    void LasDataset_GetLasPyramidInfo(IntPtr lasDatasetHandle, out bool hasPyramid, out bool isPyramidUpToDate, out int pyramidType);
}
