namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// The various extraction types that can occur with Export Motion Imagery.
	/// </summary>
	public enum ExportType
	{
		/// <summary>
		/// Metadata extraction.
		/// </summary>
		MetadataToCSV,
		/// <summary>
		/// Metadata extraction to feature class.
		/// </summary>
		MetadataToFeatures,
		/// <summary>
		/// VMTI extraction to feature class.
		/// </summary>
		VMTIToFeatures,
		/// <summary>
		/// Image extraction.
		/// </summary>
		FramesToImages,
		/// <summary>
		/// Stream extraction.
		/// </summary>
		StreamRecording,
		/// <summary>
		/// Tracker extraction to feature class.
		/// </summary>
		TrackersToFeatures,
	}
}
