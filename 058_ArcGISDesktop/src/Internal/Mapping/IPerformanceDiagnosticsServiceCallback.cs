/*
 * Declares the COM callback interface that receives one performance event per call: message type,
 * method name, code, elapsed value and message text.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("59DDB0AF-3FF8-4886-B3F2-4E3CC7640C87")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IPerformanceDiagnosticsServiceCallback
	{
		/// <summary>
		/// Both long parameters are 64-bit in C#.
		/// </summary>
		void OnPerformanceEvent(
		[In]long msgType,
		[In][MarshalAs(UnmanagedType.BStr)]string MethodName,
		[In][MarshalAs(UnmanagedType.BStr)]string msgCode,
		[In]long elapsed, [In][MarshalAs(UnmanagedType.BStr)] string msg);
	}

}
