/*
 * Enum sets of integer codes for the desktop service: crawler data source kinds held as bit
 * values, methods for interpolating irregular data, mosaic analysis result IDs with their status
 * and type, and STAC command numbers. None of them has behaviour of its own, so they matter only
 * by value. Changing any number changes the meaning of every value already held as an integer.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// Each member except Unknown is a single power of two, so values can be combined with | and
	/// tested with &amp;. The enum carries no Flags attribute, so ToString on a combination prints
	/// a bare number. Example: File | Folder is 3, which names no member, yet (3 &amp; Folder) != 0
	/// still reports Folder.
	/// </summary>
	internal enum esriCrawlerDataSourceType
	{
		/// <summary>
		/// Unknown is 0 and is the default value. It cannot be tested as a bit because x &amp;
		/// Unknown is always 0, so compare it with equality instead.
		/// </summary>
		esriCrawlerDataSourceTypeUnknown = 0,
		esriCrawlerDataSourceTypeFile = 1,
		esriCrawlerDataSourceTypeFolder = 2,
		esriCrawlerDataSourceTypeString = 4,
		esriCrawlerDataSourceTypeOverviewItem = 8,
		esriCrawlerDataSourceTypeRow = 16,
		esriCrawlerDataSourceTypeCatalogItem = 32,
		esriCrawlerDataSourceTypeDatasetName = 64,
		esriCrawlerDataSourceTypeRasterDataset = 128,
		esriCrawlerDataSourceTypeImageService = 256,
		esriCrawlerDataSourceTypeTerrain = 512,
		esriCrawlerDataSourceTypeLasDataset = 1024,
		esriCrawlerDataSourceTypeSearchItem = 2048,
		/// <summary>
		/// The values jump from 2048 to 8192, and the bits 4096 and 16384 belong to no member
		/// before Custom at 32768.
		/// </summary>
		esriCrawlerDataSourceTypeMapService = 8192,
		esriCrawlerDataSourceTypeCustom = 32768
	}

	/// <summary>
	/// Values run from 0 to 4 in steps of one, so a field of this type that is never assigned holds
	/// esriNearestNeighbor.
	/// </summary>
	internal enum esriInterpolateIrregularDataMethod
	{
		esriNearestNeighbor = 0,
		esriBilinear = 1,
		esriTinningLinear = 2,
		esriTinningNaturalNeighbor = 3,
		esriInverseDistanceWeighted = 4
	}

	/// <summary>
	/// IDs fall into three bands that match the name prefixes: 70100 to 70131 for Error names,
	/// 71101 to 71153 for Warning names and 72101 to 72103 for Message names. Within the warning
	/// band, 71105, 71125 and 71126 have no member. No member is 0, so
	/// default(esriMosaicAnalysisResultID) names nothing.
	/// </summary>
	internal enum esriMosaicAnalysisResultID
	{
		esriMosaicAnalysisErrorNullGeometry = 70100,
		esriMosaicAnalysisErrorGeometryOutsideHorizon = 70101,
		esriMosaicAnalysisErrorInvalidVisibility = 70102,
		esriMosaicAnalysisErrorNullRaster = 70103,
		esriMosaicAnalysisErrorCannotOpenRaster = 70104,
		esriMosaicAnalysisErrorDisjointExtentAndFootprint = 70105,
		esriMosaicAnalysisErrorInvalidCellSizes = 70106,
		esriMosaicAnalysisErrorInvalidCenterXY = 70107,
		esriMosaicAnalysisErrorInvalidRasterTypeID = 70108,
		esriMosaicAnalysisErrorEmptyMosaicDataset = 70109,
		esriMosaicAnalysisErrorVisibilityVoid = 70110,
		esriMosaicAnalysisErrorInvalidItemCategory = 70111,
		esriMosaicAnalysisErrorInvalidOverviewCategory = 70112,
		esriMosaicAnalysisErrorBrokenPaths = 70113,
		esriMosaicAnalysisErrorNoDEM = 70114,
		esriMosaicAnalysisErrorOrphanedOverview = 70115,
		esriMosaicAnalysisErrorMissingGeotransformation = 70116,
		esriMosaicAnalysisErrorInvalidGeometryMismatchedAttributes = 70117,
		esriMosaicAnalysisErrorInvalidGeometryDiscontinuousParts = 70118,
		esriMosaicAnalysisErrorInvalidGeometryEmptyZ = 70119,
		esriMosaicAnalysisErrorInvalidGeometryDuplicateVertex = 70120,
		esriMosaicAnalysisErrorInvalidGeometryRingOrientation = 70121,
		esriMosaicAnalysisErrorInvalidGeometrySegmentOrientation = 70122,
		esriMosaicAnalysisErrorInvalidGeometryShortSegment = 70123,
		esriMosaicAnalysisErrorInvalidGeometrySelfIntersections = 70124,
		esriMosaicAnalysisErrorInvalidGeometryUnclosedRings = 70125,
		esriMosaicAnalysisErrorInvalidGeometryEmptyParts = 70126,
		esriMosaicAnalysisErrorPixelTypeDomainTooHigh = 70127,
		esriMosaicAnalysisErrorPixelTypeDomainTooLow = 70128,
		esriMosaicAnalysisErrorInvalidMosaicMethodSeamline = 70129,
		esriMosaicAnalysisErrorInvalidMosaicMethod = 70130,
		esriMosaicAnalysisErrorInvalidCompressionMethod = 70131,
		/// <summary>
		/// The warning band restarts at 101 within its thousand, the same way the error band starts
		/// at 70100.
		/// </summary>
		esriMosaicAnalysisWarningEmptyNameField = 71101,
		esriMosaicAnalysisWarningMissingOverviews = 71102,
		esriMosaicAnalysisWarningMissingBoundary = 71103,
		esriMosaicAnalysisWarningMaxRequestSizeTooSmall = 71104,
		/// <summary>
		/// 71105 is skipped here, so the code after 71104 is 71106.
		/// </summary>
		esriMosaicAnalysisWarningMaxRastersTooHigh = 71106,
		esriMosaicAnalysisWarningMaxRecordsTooHigh = 71107,
		esriMosaicAnalysisWarningNoRasterStatistics = 71108,
		esriMosaicAnalysisWarningNoRasterPyramids = 71109,
		esriMosaicAnalysisWarningMaxRequestSizeTooLarge = 71110,
		esriMosaicAnalysisWarningNoCompressionMethod = 71111,
		esriMosaicAnalysisWarningJpegQualityTooLow = 71112,
		esriMosaicAnalysisWarningMosaicMethodClosestToCenter = 71113,
		esriMosaicAnalysisWarningNoMosaicDatasetStatistics = 71114,
		esriMosaicAnalysisWarningUncompressedRaster = 71115,
		esriMosaicAnalysisWarningCellSizeLevelsNotAvailable = 71116,
		esriMosaicAnalysisWarningAllFieldsVisible = 71117,
		esriMosaicAnalysisWarningBoundaryTooDense = 71118,
		esriMosaicAnalysisWarningFootprintTooDense = 71119,
		esriMosaicAnalysisWarningLargeNontiledRaster = 71120,
		esriMosaicAnalysisWarningMissingAuxiliaryFields = 71121,
		esriMosaicAnalysisWarningDataTooSparse = 71122,
		esriMosaicAnalysisWarningRadiometricRangeTooHigh = 71123,
		esriMosaicAnalysisWarningRadiometricRangeTooLow = 71124,
		/// <summary>
		/// 71125 and 71126 are skipped, so the code after 71124 is 71127.
		/// </summary>
		esriMosaicAnalysisWarningIncompatibleSamplingMethod = 71127,
		esriMosaicAnalysisWarningIncompatibleCompressionMethod = 71128,
		esriMosaicAnalysisWarningItemCacheRecommended = 71129,
		esriMosaicAnalysisWarningMissingCachedRasters = 71130,
		esriMosaicAnalysisWarningItemCacheStale = 71131,
		esriMosaicAnalysisWarningItemStale = 71132,
		esriMosaicAnalysisWarningAuxNotWithSource = 71133,
		esriMosaicAnalysisWarningInvalidKeyCloudCover = 71134,
		esriMosaicAnalysisWarningInvalidKeyAcquisitionDate = 71135,
		esriMosaicAnalysisWarningInvalidKeyGain = 71136,
		esriMosaicAnalysisWarningInvalidKeyBias = 71137,
		esriMosaicAnalysisWarningInvalidKeySolarIrradiance = 71138,
		esriMosaicAnalysisWarningInvalidKeySunAzimuth = 71139,
		esriMosaicAnalysisWarningInvalidKeySunElevation = 71140,
		esriMosaicAnalysisWarningInvalidKeySensorAzimuth = 71141,
		esriMosaicAnalysisWarningInvalidKeySensorElevation = 71142,
		esriMosaicAnalysisWarningInvalidKeyDataType = 71143,
		esriMosaicAnalysisWarningInvalidDataSource = 71144,
		esriMosaicAnalysisWarningNoFunctionRasterStatistics = 71145,
		esriMosaicAnalysisWarningInvalidCovarianceForPansharpen = 71146,
		esriMosaicAnalysisWarningNonDefaultSpatialIndex = 71147,
		esriMosaicAnalysisWarningGeometryIntersectsHorizon = 71148,
		esriMosaicAnalysisWarningIncorrectSeamlineOrder = 71149,
		esriMosaicAnalysisWarningAttributeIndexMissing = 71150,
		esriMosaicAnalysisWarningThematicRasterPyramidSampling = 71151,
		esriMosaicAnalysisWarningNonThematicRasterPyramidSampling = 71152,
		esriMosaicAnalysisWarningNotGeoreferenced = 71153,
		/// <summary>
		/// Message codes open a third band at 72101.
		/// </summary>
		esriMosaicAnalysisMessageTotalPixels = 72101,
		esriMosaicAnalysisMessagePixelsByCompression = 72102,
		esriMosaicAnalysisMessagePathFrequency = 72103
	}

	/// <summary>
	/// Statuses are numbered from 0 to 4, so a value that is never set reads as Unresolved.
	/// </summary>
	internal enum esriMosaicAnalysisResultStatus
	{
		esriMosaicAnalysisResultStatusUnresolved = 0,
		esriMosaicAnalysisResultStatusException = 1,
		esriMosaicAnalysisResultStatusResolvedInTarget = 2,
		esriMosaicAnalysisResultStatusPending = 3,
		esriMosaicAnalysisResultStatusPendingInTarget = 4
	}

	/// <summary>
	/// Result categories are numbered from 0 to 4. The default value 0 is Error, so a result whose
	/// type is never assigned reads as Error.
	/// </summary>
	internal enum esriMosaicAnalysisResultType
	{
		esriMosaicAnalysisResultTypeError = 0,
		esriMosaicAnalysisResultTypePerformanceWarning = 1,
		esriMosaicAnalysisResultTypeEquivalenceWarning = 2,
		esriMosaicAnalysisResultTypeMessage = 3,
		esriMosaicAnalysisResultTypeGeneralWarning = 4
	}

	/// <summary>
	/// Commands carry explicit values from 0 to 8 in declaration order, so adding members at the
	/// end keeps the existing numbers unchanged.
	/// </summary>
	internal enum esriSTACCommand
	{
		SaveConnectionFile = 0,
		LoadFromConnectionFile = 1,
		GetBearerToken = 2,
		GetProxyServerInfo = 3,
		HandleProxyAuthenticationRequired = 4,
		MakeSTACRequest = 5,
		MakeSTACHttpRequest = 6,
		InitializeCloudConnections = 7,
		GetScientificDataAssets = 8
	}
}
