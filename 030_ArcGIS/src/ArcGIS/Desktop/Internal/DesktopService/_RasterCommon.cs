/*
 * Defines the structures and error codes shared by the raster COM interfaces. LayerURI names a
 * layer by project ID, map URI and layer URI. MosaicAnalysisResult is one record returned by
 * GetMosaicAnalysisResults, and RasterDataOptimizationParams is exchanged by ref through the
 * optimization options callback. These structures use the default sequential layout, so field
 * order is the native layout and must not change.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace ArcGIS.Desktop.Internal.DesktopService
{
[EditorBrowsable(EditorBrowsableState.Never)]
public struct LayerURI
{
	public int ProjectID;

	[MarshalAs(UnmanagedType.BStr)]
	public string MapURI;

	[MarshalAs(UnmanagedType.BStr)]
	public string URI;
}

[EditorBrowsable(EditorBrowsableState.Never)]
[ComVisible(true)]
internal struct MosaicAnalysisResult
{
	public esriMosaicAnalysisResultID ID;

	public esriMosaicAnalysisResultType Type;

	public esriMosaicAnalysisResultStatus Status;

	[MarshalAs(UnmanagedType.BStr)]
	public string Description;

	[MarshalAs(UnmanagedType.I4)]
	public int ItemsCount;
}

[EditorBrowsable(EditorBrowsableState.Never)]
public struct RasterDataOptimizationParams
{
	[MarshalAs(UnmanagedType.BStr)]
	public string DatasetName;

	/// <summary>
	/// Booleans in this structure are one byte each (I1), matching the native layout. Dropping the
	/// attribute would change the structure size and shift every later field.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public bool SaveCalculateStatisticsOption;

	[MarshalAs(UnmanagedType.I1)]
	public bool SaveBuildPyramidsOption;

	public int ResamplingType;

	public int CompressionType;

	public int CompressionQuality;

	public int SkipFactorX;

	public int SkipFactorY;

	[MarshalAs(UnmanagedType.BStr)]
	public string IgnoreValues;

	[MarshalAs(UnmanagedType.I1)]
	public bool BuildPyramids;

	[MarshalAs(UnmanagedType.I1)]
	public bool CalculateStatistics;

	public int DialogYes0No1Cancel2;
}

public enum RasterServiceErrorCodes
{
	S_OK = 0,
	/// <summary>
	/// All values but S_OK are negative, as failing HRESULTs are. From E_DOWNLOAD_LIMIT_EXCEEDED on
	/// they rise by one, except for a jump of seven from -2147220983 to -2147220976. Compare them
	/// with an exception's HResult.
	/// </summary>
	E_RASTER_TOO_MANY_UNIQUE_VALUES = -2147188705,
	E_DOWNLOAD_LIMIT_EXCEEDED = -2147220992,
	E_DOWNLOAD_NOT_ENABLED = -2147220991,
	E_DOWNLOAD_SOURCE_NOT_SUPPORTED = -2147220990,
	E_DOWNLOAD_QUERY_FAILED = -2147220989,
	E_DOWNLOAD_NO_SELECTION = -2147220988,
	E_DOWNLOAD_FAILED = -2147220987,
	E_DOWNLOAD_CONVERT_FAILED = -2147220986,
	E_CHANGE_DETECTION_LANDTRENDR_MIN_OBS = -2147220985,
	E_CHANGE_DETECTION_CCDC_NO_TIME_DIMENSION = -2147220984,
	E_CHANGE_DETECTION_CCDC_NUM_SLICES = -2147220983,
	E_CHANGE_DETECTION_CCDC_TIME_RANGE_NOT_ENOUGH = -2147220976,
	E_CHANGE_DETECTION_BUILD_TRANSPOSE = -2147220975,
	E_DOWNLOAD_MAX_SIZE = -2147220974,
}
}
