/*
 * Declares the COM interface for driving a presentation viewer: media playback, zoom limits and
 * zoom level, the presentation path and active page, page margin color, transitions, guides and
 * link hover. SetFeedback passes any object as a raw IUnknown, so its type is not checked at the
 * managed boundary. Methods bind by declaration position under IUnknown layout.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("7E8D2C0E-6728-4685-BF2F-857FF15674C5")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public partial interface IPresentationViewer
	{
		void SetZoomPercentageLimits(double minPercentage, double maxPercentage);

		/// <summary>
		/// One call sets the media time range and every playback flag together.
		/// </summary>
		void PlayMedia([In][MarshalAs(UnmanagedType.BStr)] string videoURI,
			[In] long startTime,
			[In] long endTime,
			[In] long currentTime,
			[In] bool isLoop,
			[In] bool pause,
			[In] bool close,
			[In] bool autoExit,
			[In] bool mute);

		void MuteMedia([In] bool isMuted);

		long GetMediaDuration([In][MarshalAs(UnmanagedType.BStr)] string mediaURI);

		void SetFeedback(
					[In][MarshalAs(UnmanagedType.IUnknown)] Object pFeedback);

		int GetSubMapView([In][MarshalAs(UnmanagedType.BStr)] string mapViewKey);

		void SetPresentationPath(
					[In][MarshalAs(UnmanagedType.BStr)] string presentationURI);

		void SetActivePage(
					[In] ActivePresentationPageParams activePageParams);
					

		/// <summary>
		/// The color arrives as CIM XML text rather than as a structured value.
		/// </summary>
		void SetPageMarginColor([In][MarshalAs(UnmanagedType.BStr)] string cimColorXML);


		double ZoomToPageExtent([In] WKSEnvelope pageExtent);


		/// <summary>
		/// The percentage and camera are passed together, with setCamera as a separate VARIANT_BOOL
		/// flag.
		/// </summary>
		void SetZoomPercentage(
			[In][MarshalAs(UnmanagedType.R8)] double percentage,
			[In] CameraInfo camera,
			[In][MarshalAs(UnmanagedType.VariantBool)] bool setCamera);

		/// <summary>
		/// cameraX and cameraY are passed by reference in both directions, so the callee can read
		/// and overwrite the caller's values during the transition.
		/// </summary>
		void OnTransitionFrame(
			[In][MarshalAs(UnmanagedType.R8)] double transitionFraction,
			[In][MarshalAs(UnmanagedType.VariantBool)] bool pause,
			[In][MarshalAs(UnmanagedType.VariantBool)] bool resume,
			[In][Out][MarshalAs(UnmanagedType.R8)] ref double cameraX,
			[In][Out][MarshalAs(UnmanagedType.R8)] ref double cameraY);

		void UpdateElementLinkHoverLocation(
			[In][MarshalAs(UnmanagedType.I4)] int x,
			[In][MarshalAs(UnmanagedType.I4)] int y);

		void ShowGuides(
			[In][MarshalAs(UnmanagedType.VariantBool)] bool show,
			[In][MarshalAs(UnmanagedType.VariantBool)] bool isVertical,
			[In][MarshalAs(UnmanagedType.R8)] double from,
			[In][MarshalAs(UnmanagedType.R8)] double to);

		void PauseDrawComplete(
			[In][MarshalAs(UnmanagedType.VariantBool)] bool pause);
	}

}
