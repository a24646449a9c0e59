/*
 * Dot density renderer state over COM: current and updated renderer payloads, the dot value,
 * preview image buffers, symbol references, and default and background symbols exchanged as XML
 * strings. Because the interface is ComImport and IUnknown-based, its members bind to native
 * vtable slots in declaration order, so reordering or inserting members breaks every later call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("ED05A242-1DDE-4B2E-9309-AF7A17719893")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IDotDensityInterop
	{
		ArcGIS.Desktop.Internal.DesktopService.ICIMPayload GetCurrentRendererPayload();

		ArcGIS.Desktop.Internal.DesktopService.ICIMPayload GetUpdatedRendererPayload();

		/// <summary>
		/// A bare native pointer with no length of its own; its extent comes only from
		/// GetDefaultBackgroundBufferSize.
		/// </summary>
		IntPtr GetDefaultBackgroundBuffer();

		int GetDefaultBackgroundBufferSize();

		double GetDotValue();

		void SetDotValue(double dotValue);

		ArcGIS.Desktop.Internal.DesktopService.IImageBufferInterop[] GetImagePreviewBuffers();

		void SetImagePreviewBuffers(ArcGIS.Desktop.Internal.DesktopService.IImageBufferInterop[] imagePreviewBuffers);

		string[] GetSymbolReferences();

		void SetSymbolReferences(string[] symbolReferences);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDefaultSymbolXML();

		[return: MarshalAs(UnmanagedType.BStr)]
		string SetDefaultSymbolXML(string xml);

		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDefaultBackgroundSymbolXML();

		[return: MarshalAs(UnmanagedType.BStr)]
		string SetDefaultBackgroundSymbolXML(string xml);
	}
}
