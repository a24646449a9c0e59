/*
 * Declares the COM interface for editing raster pixels within an edit session. OpenEditSession
 * returns a session ID string that every other call except IsLicensed and CanEdit takes, and
 * CloseEditSession ends the session. Inside a session, callers add, select and reshape regions,
 * select pixels, run operations, and then save or discard the edits.
 */
#pragma warning disable 0108
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Desktop;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// Declaration order fixes the vtable slots that calls into the native object use, so members
	/// must not be reordered.
	/// </summary>
	[Guid("AC82107F-1FB7-4A35-BF18-B0907F7265CE")]
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IPixelEditorService
	{
		[return: MarshalAs(UnmanagedType.I1)]
		bool IsLicensed();

		[return: MarshalAs(UnmanagedType.I1)]
		bool CanEdit(LayerURI layerURI);

		[return:MarshalAs(UnmanagedType.BStr)]
		string OpenEditSession(int viewerId, LayerURI layerURI);

		void CloseEditSession(string sessionId);

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetCompatibleRasterLayers(string sessionId, string[] uris);

		void EnableVisualizationMode(string sessionId, int mode);

		void RenderCaptureOperationFeedback(string sessionId, string layer, bool fill, int region, IntPtr hGeom,int blendWidth,int colorMatchOpt);

		/// <summary>
		/// Returns a one-byte boolean, while arg crosses as a VARIANT whose expected content
		/// depends on mode.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I1)]
		bool SelectPixels(string sessionId, esriPixelSelectionMode mode, int region, object arg);

		/// <summary>
		/// Returns an integer status and passes the new region ID back through the out parameter,
		/// which RemoveRegion and DeselectRegion then take.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		int AddRegion(string sessionId, IntPtr hGeom, int color, [MarshalAs(UnmanagedType.I4)] out int id);

		[return: MarshalAs(UnmanagedType.I4)]
		int RemoveRegion(string sessionId, int id);

		[return: MarshalAs(UnmanagedType.I4)]
		int RemoveAllRegions(string sessionId);

		[return: MarshalAs(UnmanagedType.I4)]
		int SelectRegion(string sessionId, IntPtr hPoint);

		void DeselectRegion(string sessionId, int id);

		/// <summary>
		/// Both flags cross as VARIANT_BOOL, and the result is a pointer-sized native handle.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SysInt)]
		IntPtr ZoomToRegion(string sessionId, int region, [MarshalAs(UnmanagedType.VariantBool)] bool edited, [MarshalAs(UnmanagedType.VariantBool)] bool flash);

		[return: MarshalAs(UnmanagedType.I4)]
		int ReshapeRegion(string sessionId, int region, esriPixelEditorRegionMode mode, IntPtr hGeom);

		/// <summary>
		/// params is passed by reference, so the native side can write back into the struct, and
		/// the new operation ID comes back through id.
		/// </summary>
		int DoOperation(string sessionId, esriPixelEditorOperation operation, ref PixelEditorOperationParams @params, IntPtr hGeom, [MarshalAs(UnmanagedType.I4)] out int id);

		void DiscardEdits(string sessionId);

		void Save(string sessionId);

		void ProcessEvent([In][MarshalAs(UnmanagedType.BStr)] string sessionId, [In][MarshalAs(UnmanagedType.BStr)] string eventType);

		// Undo, redo and removal of the session's operations by the IDs their calls returned.
		void UndoOperations(string sessionId, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] ids);

		void RedoOperations(string sessionId, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] ids);

		void RemoveOperations(string sessionId, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] ids);
	}

}
