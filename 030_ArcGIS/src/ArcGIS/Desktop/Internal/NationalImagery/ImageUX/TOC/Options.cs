/*
 * Enums that choose how table of contents entries are ordered and how a search matches text.
 */
namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	internal enum ImageViewType
	{
		DrawingOrder,
		TypeOrder,
		MapFrameOrder,
		MapSeries
	}

	internal enum SearchType
	{
		Contains,
		StartsWith,
		EndsWith
	}
}
