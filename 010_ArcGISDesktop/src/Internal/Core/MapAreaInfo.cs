/*
 * Carries the descriptive fields of a map area item, with every value, including dates and yes/no
 * style flags, kept as a nullable string. No parsing or validation is done, so callers must read
 * and format these values themselves.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public class MapAreaInfo
	{
		public string? Title { get; set; }
		public string? Description { get; set; }
		public string? ItemId { get; set; }
		public string? ItemUrl { get; set; }
		public string? OnlineMapUrl { get; set; }
		public string? OwnersUserName { get; set; }
		public string? ThumbnailURL { get; set; }
		public string? ThumbnailImageLocalPath { get; set; }
		public string? ItemCreatedDate { get; set; }
		public string? ItemModifiedDate { get; set; }
		public string? SupportsScheduledUpdatesForFeatures { get; set; }
		public string? SupportsSyncWithFeatureServices { get; set; }
		public string? UpdateMode { get; set; } // Only 10.3.1 or later
		public string? PackagingStatus { get; set; } // Only when Authoring

		//Windows MMPK-related
		public string? BaseMapFileName { get; set; }
	}
}
