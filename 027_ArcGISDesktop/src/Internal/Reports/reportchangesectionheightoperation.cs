/*
 * Changes the height of one named report section element through the report service, as an
 * undoable operation whose undo restores a saved snapshot of the report. On the first Do,
 * Initialize looks up the element and rejects whole sections and relate sections. For any other
 * report section element it captures a RestoreReportInfo for the containing section and marks the
 * operation valid. Do and Redo run InternalDo, directly or through
 * LayoutUtil.MakeBasicServiceCall, and Undo replays the snapshot.
 */
using ServiceContracts;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
	internal class ReportChangeSectionHeightOperation : Operation
	{
		private Report _report;
		private Layout _layout;
		private string _elementName;

		private bool _initialized;
		private bool _valid;

		private double _newHeight;
		private RestoreReportInfo? _oldReportInfo = null;
		/// <summary>
		/// Defaults to -1 from the constructor and is passed unchanged to SetSectionHeight.
		/// </summary>
		private int _interactiveToken;

		public ReportChangeSectionHeightOperation(Layout layout, string elementName, double newHeight, int interactiveToken = -1)
			: base()
		{
			_report = layout.FindReport();
			_layout = layout;
			_elementName = elementName;
			_newHeight = newHeight;
			_interactiveToken = interactiveToken;
		}

		private void Initialize()
		{
			try
			{
				// _initialized is set before the lookup, so a failed or rejected lookup is never
				// retried: _valid stays false and every later Do returns at once.
				if (!_initialized)
				{
					_initialized = true;
					ReportSectionElement element = _layout.FindElement(_elementName, true) as ReportSectionElement;
					if (element != null && !(element is ReportSection) && !(element is ReportRelateSection))
					{
						ReportSection containerSection = _report.FindContainerReportSection(_elementName);

						// The snapshot is taken before any height change and only once, so a redo
						// keeps the state from before the first Do; containerSection may be null,
						// which passes a null section name.
						_oldReportInfo = new RestoreReportInfo(_report, containerSection?.Name, true);
						_valid = true;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public override string Name
		{
			get
			{
				return String.Format(ReportRes.OperationChangeHeight, _elementName);
			}
		}

		public override string Category
		{
			get
			{
				return ReportRes.OperationsCategoryReport;
			}
		}

		protected override Task DoAsync()
		{
			return DoAsyncImpl();
		}

		internal Task DoAsyncImpl()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalDo(), Progressor.None);
		}

		protected override bool Do()
		{
			return DoImpl();
		}

		internal bool DoImpl()
		{
			InternalDo();
			// Reports success even when the operation is invalid or the service call failed.
			return true;
		}

		internal void InternalDo()
		{
			// Synchronous Do callers must already be on the thread Interop accepts, or this throws
			// before any change.
			Interop.ThrowOnWrongThread();
			Initialize();
			if (!_valid)
			{
				return;
			}

			try
			{
				ReportsModule.ReportService.SetSectionHeight(_report.Layout.ProjectID, _report.URI, _elementName, _newHeight, _interactiveToken);
			}
			catch (Exception ex)
			{
				// Service failures go to BlindCatchHandler and are not rethrown to the caller.
				ReportUtilities.BlindCatchHandler(ex);
			}
		}

		protected override Task RedoAsync()
		{
			return RedoAsyncImpl();
		}

		internal Task RedoAsyncImpl()
		{
			// Redo repeats the full Do path; Initialize is skipped by then, so the original
			// snapshot is kept for undo.
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
			return UndoAsyncImpl();
		}

		internal Task UndoAsyncImpl()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalUndo(), Progressor.None);
		}

		internal void InternalUndo()
		{
			// An operation that never became valid has no snapshot, so undo does nothing.
			if (_oldReportInfo.HasValue)
			{
				_oldReportInfo.Value.Restore();
			}
		}
	}
}
