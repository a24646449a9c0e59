/*
 * Uses the parameterized constructor: includeViews, includeBookmarks and showDefault true; no
 * active-map refresh.
 */
namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ReportMapFrameGallery : NewMapFrameSourceGallery
	{
		private ReportMapFrameGallery()
			: base(false, true, true, false, true, false)
		{

		}
	}
}
