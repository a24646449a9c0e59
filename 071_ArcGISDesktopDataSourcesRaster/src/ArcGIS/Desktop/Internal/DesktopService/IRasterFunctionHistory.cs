/*
 * Declares the imported COM interface for a raster function history store. Initialize takes a
 * repository id, a history path, a refresh flag and a _IRFxHistoryCallback. FetchHistoryItems
 * takes a callback, FetchHistoryItem and RemoveFromHistory take a one-way BSTR item id, and Save
 * takes no arguments.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[ComImport]
	[Guid("85098704-8D56-4961-BCD3-35DB6E19B1A8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	 internal interface IRasterFunctionHistory
	{
		/// <summary>
		/// refresh is an unannotated bool, so it crosses as a VARIANT_BOOL.
		/// </summary>
		void Initialize(
		  int repositoryID,
		  [MarshalAs(UnmanagedType.BStr)][In] string historyInfoPath,
		  bool refresh,
		  _IRFxHistoryCallback rfxHistoryCallback);

		void FetchHistoryItems(_IRFxHistoryCallback rfxHistoryCallback);

		[return: MarshalAs(UnmanagedType.Interface)]
		IRFxHistoryItemInterop FetchHistoryItem([MarshalAs(UnmanagedType.BStr)][In] string itemID);

		void RemoveFromHistory([MarshalAs(UnmanagedType.BStr)][In] string itemID);

		void Save();
	}
}
