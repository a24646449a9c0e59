/*
 * Declares an internal COM callback interface with one notification per Sld UI operation: use flag
 * change, refresh, group rename, group moves, row moves, draw type change and parent refresh.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("2835A431-F3E4-42DC-8413-78D8FD5C31A5")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISldUIOperationCallback
	{
		void OnSldUseFlagChanged();

		void OnSldRefresh();

		void OnSldGroupNameChanged();

		void OnSldGroupMoved_Advanced();

		/// <summary>
		/// The basic move carries group interops as a SAFEARRAY of IUnknown, while the advanced
		/// move takes no arguments.
		/// </summary>
		void OnSldGroupMoved_Basic(
		[In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
		ISLDGroupInfoInterop[] groupInterops);

		void OnSldRowsMoved();

		void OnSldGroupDrawTypeChanged(
		[In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
		ISLDGroupInfoInterop[] groupInterops);

		void OnSldRefreshParent(
			[In][MarshalAs(UnmanagedType.BStr)] string parentLayerPath,
			ISLDLayerInfoInterop pLayerInterop);

	}
}
