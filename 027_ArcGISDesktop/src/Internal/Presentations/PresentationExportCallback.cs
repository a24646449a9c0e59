/*
 * Forwards export engine callbacks to optional delegates. Start, completion and per-page progress
 * reach ExportStarted, ExportCompleted and ExportProgressUpdated whenever those are set. Map
 * series and animation frame callbacks do nothing, and IsMapSeriesExport reports false.
 */
using System;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Presentations
{
	class PresentationExportCallback : IExportEventsCallback
	{
		public Action ExportStarted { get; set; }
		public Action<int> ExportCompleted { get; set; }
		public Action<int, int> ExportProgressUpdated { get; set; }

		public void OnExportStarted()
		{
			ExportStarted?.Invoke();
		}

		public void OnExportCompleted(int hrCompletion)
		{
			ExportCompleted?.Invoke(hrCompletion);
		}

		public bool IsMapSeriesExport()
		{
			return false;
		}

		public void OnMapSeriesExport(string fileName, AdvancedExportParams advancedExportParams, AdvancedMapSeriesParams advancedMapSeriesParams)
		{

		}

		public void OnAnimationExportFrame(double frameIndex)
		{

		}

		public bool UpdateProgressorStatus(int pageNum, int numPages)
		{
			// Negative page numbers or counts are not passed to the progress delegate.
			if (pageNum < 0 || numPages < 0)
			{
				return false;
			}

			ExportProgressUpdated?.Invoke(pageNum, numPages);
			return false; // don't stop export
		}
	}
}
