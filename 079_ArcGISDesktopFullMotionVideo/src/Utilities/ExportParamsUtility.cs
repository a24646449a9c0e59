/*
 * Builds the default ExportParams for each export kind from the video's sanitized name and the
 * folder or geodatabase locations in FMVWorkspace. Members not set in an initializer keep their
 * default values; VMTI export, for example, leaves the geometry flags false. Only the stream
 * recording defaults are also kept in a static property.
 */
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	internal static class ExportParamsUtility
	{
		internal static ExportParams GetMTDTToCSVExportParams(Video video)
		{
			return new ExportParams
			{
				ExportType = ExportType.MetadataToCSV,
				FilePrefix = VideoUtil.SanitizeVideoName(video),
				LocationPath = FMVWorkspace.DefaultExportedMetadataFolder,
				Rate = 15,
				RateUnit = PulseType.Data,
				AddToMap = true,
				FrameCenterEnabled = true,
				FrameOutlineEnabled = true,
				SensorPositionEnabled = true
			};
		}

		internal static ExportParams GetMTDTToFeaturesExportParams(Video video)
		{
			return new ExportParams
			{
				ExportType = ExportType.MetadataToFeatures,
				FilePrefix = VideoUtil.SanitizeVideoName(video),
				LocationPath = FMVWorkspace.DefaultExportedMetadataGDB,
				Rate = 15,
				RateUnit = PulseType.Data,
				AddToMap = true,
				FrameCenterEnabled = true,
				FrameOutlineEnabled = true,
				SensorPositionEnabled = true,
				SensorPositionTrailEnabled = true
			};
		}
		internal static ExportParams GetVMTIToFeaturesExportParams(Video video)
		{
			return new ExportParams
			{
				ExportType = ExportType.VMTIToFeatures,
				FilePrefix = VideoUtil.SanitizeVideoName(video),
				LocationPath = FMVWorkspace.DefaultExportedVMTIGDB,
				Rate = 15,
				RateUnit = PulseType.Data,
				AddToMap = true
			};
		}

		/// <summary>
		/// Image format, mosaic dataset path and the add-to-mosaic flag are read from FMVWorkspace
		/// at call time, so settings changed later appear in the next call.
		/// </summary>
		internal static ExportParams GetExportFramesExportParams(Video video)
		{
			return new ExportParams
			{
				ExportType = ExportType.FramesToImages,
				FilePrefix = VideoUtil.SanitizeVideoName(video),
				LocationPath = FMVWorkspace.DefaultExportedImageryFolder,
				Rate = 15,
				RateUnit = PulseType.Data,
				ImageFormat = FMVWorkspace.ImageryFormat,
				MosaicDatasetPath = FMVWorkspace.DefaultExportedImageryMD,
				IsAddToMosaicDatasetEnabled = FMVWorkspace.IsAddMultipleFrameToMDEnabled,
			};
		}

		/// <summary>
		/// Null until GetExportStreamRecordingParams first runs, and replaced on each call. Because
		/// ExportParams is a value type, later changes to a returned copy do not reach this
		/// property.
		/// </summary>
		internal static ExportParams? ExportStreamRecordingParams { get; set; }

		internal static ExportParams GetExportStreamRecordingParams(Video video)
		{
			ExportStreamRecordingParams = new ExportParams
			{
				ExportType = ExportType.StreamRecording,
				FilePrefix = VideoUtil.SanitizeVideoName(video),
				LocationPath = FMVWorkspace.DefaultExportedVideoFolder,
				Rate = 10,
				RateUnit = PulseType.Time,
				AddToMap = true,
				FrameCenterEnabled = true,
				FrameOutlineEnabled = true,
				SensorPositionEnabled = true
			};

			return ExportStreamRecordingParams.Value;
		}
	}
}
