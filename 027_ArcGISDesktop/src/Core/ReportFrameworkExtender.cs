using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Pane = ArcGIS.Desktop.Framework.Contracts.Pane;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Provides extension methods for <see cref="PaneCollection"/> for managing report panes.
	/// </summary>
	public static class ReportFrameworkExtender
	{
		/// <summary>
		/// Opens a new ReportPane for the given report.
		/// </summary>
		public static async Task<IReportPane> CreateReportPaneAsync(this PaneCollection panes, Report report)
		{
			// Returns null without touching the UI when the report is null or the application is
			// in test mode.
			if (report == null || FrameworkApplication.TestMode)
				return null;

			// Checks the calling thread before any pane work is done.
			LayoutUtil.EnsureGUIThread(false);

			try
			{
				// An existing pane for the report is reused and brought forward, so a report gets
				// no second pane from this call.
				var paneMatch = panes.GetReportPanes(report.URI)?.FirstOrDefault();
				if (paneMatch != null)
				{
					(paneMatch as Pane).Activate();
					return paneMatch;
				}

				// The pane starts from the report's default view state; the result is null if that
				// state is not a CIMLayoutView.
				var cimLayoutView = LayoutPaneViewModel.GetDefaultViewState(report.URI) as CIMLayoutView;
				// Template reports open in the template pane type, all others in the plain report
				// pane.
				return await CreateReportPaneUI(cimLayoutView, report.IsTemplate);
			}
			catch (Exception)
			{
				// Any failure is replaced by this message and the inner exception is dropped.
				throw new Exception("Can't create report pane.");
			}
		}

		private static Task<IReportPane> CreateReportPaneUI(CIMLayoutView cimLayoutView, bool isTemplate)
		{
			// Throws when the caller is not on the WPF application thread, because panes are
			// created on the UI thread.
			Application.Current.VerifyAccess();

			// If the created pane is not a ReportPaneViewModel, the result is null and null is
			// returned.
			var result = FrameworkApplication.Panes.Create(isTemplate ? "esri_reportTemplates_reportTemplatePane" : "esri_reports_reportPane", new object[] { cimLayoutView }) as ReportPaneViewModel;
			if (result != null)
			{
				result.Activate();
			}

			// The work is synchronous; the task is already complete when returned.
			return Task.FromResult<IReportPane>(result);
		}

		/// <summary>
		/// Finds <see cref="IReportPane" /> objects given a report.
		/// <para>If report is null, returns all report panes.</para>
		/// </summary>
		/// <param name="panes"></param>
		/// <param name="report">report to find associated panes</param>
		/// <returns>List of <see cref="IReportPane"/>.</returns>
		public static IEnumerable<IReportPane> FindReportPanes(this PaneCollection panes, Report report = null)
		{
			try
			{
				// A null report passes a null URI on; an empty list is returned when the lookup
				// gives null.
				return panes.GetReportPanes(report?.URI) ?? new List<ReportPaneViewModel>();
			}
			catch (Exception)
			{
				throw new Exception("Problem finding report pane.");
			}
		}
		/// <summary>
		/// Close <see cref="IReportPane" /> for a given report URI.
		/// <para>If report is null, closes all report panes.</para>
		/// </summary>
		public static void CloseReportPanes(this PaneCollection panes, string reportUri = null)
		{
			try
			{
				// A null or empty URI is passed straight to GetReportPanes, which decides what it
				// matches; a null result closes nothing.
				var matches = panes.GetReportPanes(reportUri);
				if (matches != null)
				{
					foreach (var paneContract in matches)
					{
						(paneContract as Pane)?.Close();
					}
				}
			}
			catch (Exception)
			{
				throw new Exception("Problem closing report pane.");
			}
		}
	}
}
