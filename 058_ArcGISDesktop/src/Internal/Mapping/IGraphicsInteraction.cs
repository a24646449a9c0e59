/*
 * COM interface for interactive feedback handles: AddFeedbackHandle returns an int id that
 * RemoveFeedbackHandle and UpdateFeedbackHandle take back. Colors are passed as XML strings, and
 * hit testing and plane intersection relate client points to three-dimensional map points.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("B14D78CC-F46A-4D9E-B960-4573F8A5D2D2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGraphicsInteraction
	{
		int AddFeedbackHandle(WKSPointZ location, WKSPointZ direction, string colorXML, esriGVFHandleType type);

		void RemoveFeedbackHandle(int handleID);

		void UpdateFeedbackHandle(int handleID, WKSPointZ location, WKSPointZ direction, string colorXML);

		int FeedbackHandleHitResult();

		void FeedbackHandleUpdateHitLocation(int x, int y);

		WKSPointZ FindIntersectionWithPlane(WKSPoint ptClient, WKSPointZ ptMapReference, esriGVFPlaneIntersectType type);
	}
}
