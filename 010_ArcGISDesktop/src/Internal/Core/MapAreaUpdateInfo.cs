namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Info on the current map area. Like a delta descriptor. See the UpdateMapArea command
	/// </summary>
	public class MapAreaUpdateInfo
	{
		public string? UpdateMode { get; set; } // Only 10.3.1 or later
		public string? DownloadAvailability { get; set; }
		public string? UploadAvailability { get; set; }
		/// <summary>
		/// Size is a long, so downloads over 2 GB still fit.
		/// </summary>
		public long ScheduledUpdateDownloadSize { get; set; }  // Only 10.3.1 or later
		public bool IsMobileMapPackageReopenRequired { get; set; }
	}
}
