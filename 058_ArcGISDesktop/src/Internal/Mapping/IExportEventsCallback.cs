/*
 * COM callback for export progress: a start notice, completion with an int code, map series and
 * animation frame notices, and page progress.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("3BBA3E19-2752-4F67-97E8-9124FBC675FE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IExportEventsCallback
	{
		void OnExportStarted();

		void OnExportCompleted(int hrCompletion);

		bool IsMapSeriesExport();

		void OnMapSeriesExport([MarshalAs(UnmanagedType.BStr)] string fileName, AdvancedExportParams advancedExportParams, AdvancedMapSeriesParams advancedMapSeriesParams);

		void OnAnimationExportFrame(double frameIndex);

		/// <summary>
		/// UpdateProgressorStatus returns a VARIANT_BOOL, so the marshaller maps native -1 and 0 to
		/// true and false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool UpdateProgressorStatus(int pageNum, int numPages);
	}
}
