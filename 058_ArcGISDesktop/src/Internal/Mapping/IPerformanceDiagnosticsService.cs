/*
 * Declares the COM interface that turns performance callbacks on at a given event level, turns
 * them off again, and runs map service performance tests.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[Guid("31F7B1A1-7755-4F59-8617-6CE2A3847D0C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public interface IPerformanceDiagnosticsService
	{
		void EnablePerformanceCallbacks([In]long performanceEventLevel);
		void DisablePerformanceCallbacks();
		/// <summary>
		/// Inputs and the output folder go in as BSTRs, and results come back as a native property
		/// set.
		/// </summary>
		ArcGIS.Desktop.Internal.DesktopService.INativePropertySet RunMapServicePerformanceTests(
				[In][MarshalAs(UnmanagedType.BStr)]string operationInputs,
				[In][MarshalAs(UnmanagedType.BStr)]string outputFolder);
	}
}
