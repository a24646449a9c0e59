/*
 * Declares a COM interface, bound through IUnknown under a fixed GUID, that managed code uses to
 * create, find and shut down native viewers. It also reads and sets key layouts, drawing alerts,
 * the active map viewer and the graphics device scan. Because it is ComImport with
 * InterfaceIsIUnknown, each member's position in the declaration is its vtable slot. Members must
 * therefore keep this order, and a new member only works where the native interface has that slot.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// EditorBrowsable Never hides the interface from IntelliSense, and the GUID must equal the native
/// interface's IID or the cast to it fails.
/// </summary>
[ComImport, EditorBrowsable(EditorBrowsableState.Never),
	Guid("B3AE2EDB-B430-4090-BE8C-F7B57BB40509"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IViewerService
{
	/// <summary>
	/// Each returned pointer is marshaled as a COM interface, so the caller receives an IViewer
	/// runtime callable wrapper.
	/// </summary>
	[return: MarshalAs(UnmanagedType.Interface)]
	IViewer CreateViewer(long viewerID, IViewer pParentViewer, string elementName);

	[return: MarshalAs(UnmanagedType.Interface)]
	IViewer CreatePresentationViewer(int viewerID, IViewer pParentViewer, int subviewID);

	[return: MarshalAs(UnmanagedType.Interface)]
	IViewer CreateTimelineViewer(int viewerID, IViewer pParentViewer, string elementName);

	[return: MarshalAs(UnmanagedType.Interface)]
	IViewer FindViewer([In] int viewerID);

	IViewer[] FindViewers([In] string cimPath);

	IViewer[] FindViewersEx([In] int repositoryId, [In] string cimPath);

	IViewer[] FindParentlessViewers([In] int repositoryId, [In] string cimPath);

	IViewer[] FindViewersByElementName([In] string elementName);

	void ShutdownViewer([In] IViewer pViewer);

	int GetViewerCount();

	int GetViewerID(int index);

	/// <summary>
	/// As a read-only COM property, only its getter takes a vtable slot at this position.
	/// </summary>
	int NextUniqueViewerID
	{
		[return: MarshalAs(UnmanagedType.I4)]
		get;
	}

	int[] QueryDrawingAlertCounts(long viewerId);

	INativePropertySet[] QueryDrawingAlerts(long viewerId);

	/// <summary>
	/// SetKeyLayout and QueryKeyLayout address one binding by action and by InputKeyIndex, so each
	/// action holds a first and a second key.
	/// </summary>
	void SetKeyLayout(InputKeyAction action, InputKeyIndex index, Win32Key key);

	Win32Key QueryKeyLayout(InputKeyAction action, InputKeyIndex index);

	void EnableInputKeysAction(InputKeyAction action, bool enable);

	/// <summary>
	/// Both the getter and the setter take a slot here, so this property counts as two entries in
	/// the vtable order.
	/// </summary>
	int ActiveMapViewerID { get; set; }

	/// <summary>
	/// The ScanOptions value chooses between reading device IDs only and reconnecting.
	/// </summary>
	uint RescanGraphicsDevices(ScanOptions options);
}
