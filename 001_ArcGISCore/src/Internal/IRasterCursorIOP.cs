/*
 * Declares a COM interface for stepping through a native raster cursor. It moves to the next
 * position, returns a pixel block handle and a top-left position, and resets the cursor.
 */
using ArcGIS.Core.Data.Raster;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ArcGIS.Core.Internal
{
	[ComImport, EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("D3570BE5-BCC8-4D4B-B582-39F4E8DB9F6E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IRasterCursorIOP
	{
		bool RasterCursor_MoveNext(IntPtr rasterCursorHandle);
		IntPtr RasterCursor_GetPixelBlock(IntPtr rasterCursorHandle);
		/// <summary>
		/// The top-left column and row come back as two int outs in one call.
		/// </summary>
		void RasterCursor_GetTopLeft(IntPtr rasterCursorHandle, out int tlcX, out int tlcY);
		void RasterCursor_Reset(IntPtr rasterCursorHandle);
	}
}
