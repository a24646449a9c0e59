/*
 * Declares an internal COM callback interface that reports whether the advanced Sld view is shown
 * and supplies a refresh ID. It also receives layer add or remove changes and UI refresh requests.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("AC3A107E-F340-4F86-95B6-FE376F69BD91")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal interface ISldUIGroupLayerUpdatedCallback
	{
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool GetIsAdvancedSldViewShown();

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetRefreshID();

		void OnLayersAddedOrRemoved(
			[In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)]
			ISLDGroupInfoInterop[] groupInterops);
		void OnLayersAddedOrRemovedUIOnly(
			 ISLDLayerInfoInterop pLayerInterop);

		/// <summary>
		/// removedLayersPaths arrives as a SAFEARRAY of BSTRs, and skipMainGroupLayer as a
		/// VARIANT_BOOL.
		/// </summary>
		void RefreshUI(
			[In][MarshalAs(UnmanagedType.VariantBool)] bool skipMainGroupLayer,
			[In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
			string[] removedLayersPaths);

	}
}
