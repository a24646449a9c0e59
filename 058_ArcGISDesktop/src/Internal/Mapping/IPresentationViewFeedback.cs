/*
 * Declares the COM feedback interface whose methods report presentation view events: media player
 * state, opened pages, removed sub views, camera changes, element link hover and snapping. Every
 * method returns nothing and takes only input values, so the receiver cannot send a result back
 * through these calls.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.CIM;


namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("1D83DE06-F106-434E-BE9D-C97725FD7EAE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IPresentationViewFeedback
	{
		void OnMediaPlayerStateUpdated(
				[In][MarshalAs(UnmanagedType.BStr)] string mediaURI,
				[In] MediaPlayerState state,
				[In] bool isFirstDraw,
				[In] long duration,
				[In] long startTime,
				[In] long endTime,
				[In] long pos);

		void OnPageOpened(
			[In][MarshalAs(UnmanagedType.BStr)] string pageURI,
			[In] int mapSubViewId);

		void OnSubViewRemoved(
			[In][MarshalAs(UnmanagedType.BStr)] string mapViewKey,
				[In] int mapSubViewId);


		/// <summary>
		/// The camera carries three separate scales: map, page and view.
		/// </summary>
		void OnCameraChanged(
			[In] double x,
			[In] double y,
			[In] double mapScale,
			[In] double pageScale,
			[In] double viewScale,
			[In] double viewportWidth,
			[In] double viewportHeight);

		void OnElementLinkHover(
			[In][MarshalAs(UnmanagedType.BStr)] string elementName,
			[In][MarshalAs(UnmanagedType.BStr)] string url);

		void OnSnap(
			[In] double x,
			[In] double y);

	}
}
