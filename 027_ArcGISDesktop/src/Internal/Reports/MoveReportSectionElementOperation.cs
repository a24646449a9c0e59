/*
 * Moves a named section element of a report to a new index as an undoable operation. DoAsync and
 * RedoAsync run InternalDo on the worker thread through QueuedTask, and Do runs it on the calling
 * thread. InternalDo stores the index the report service returns from the move, and InternalUndo
 * moves the same element back to that stored index, so undo relies on a successful Do before it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;
using System;
using System.Threading.Tasks;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Reports
{
	class MoveReportSectionElementOperation : Operation
	{
		Report _report;
		string _elementName;
		/// <summary>
		/// Set only by InternalDo from the service's return value and left at 0 until then;
		/// InternalUndo moves the element to this index.
		/// </summary>
		int _oldIndex;
		int _newIndex;

		public MoveReportSectionElementOperation(Report report, string elementName, int newIndex)
		{
			_report = report;
			_elementName = elementName;
			_newIndex = newIndex;
		}

		#region Overridden Methods

		public override string Name
		{
			get { return string.Format(Layouts.Properties.Resources.OperationMoveElements, _elementName); }
		}

		public override string Category
		{
			get { return ReportRes.OperationsCategoryReport; }
		}

		protected override Task DoAsync()
		{
			return QueuedTask.Run(() => { return InternalDo(); }, TaskCreationOptions.None);
		}

		protected override bool Do()
		{
			return InternalDo();
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
			return QueuedTask.Run(() => { InternalUndo(); }, TaskCreationOptions.None);
		}

		#endregion Overridden Methods

		#region Private Methods

		private bool InternalDo()
		{
			// Test to make sure we are on the correct thread.
			Interop.ThrowOnWrongThread();

			try
			{
				// Each redo overwrites the stored index with the value returned by the latest
				// move.
				_oldIndex = ReportsModule.ReportService.MoveReportSectionElement(_report.Layout.ProjectID, _report.URI, _elementName, _newIndex);

				return true;
			}
			catch (Exception E)
			{
				ReportUtilities.BlindCatchHandler(E);
			}

			return false;
		}

		private void InternalUndo()
		{
			// Test to make sure we are on the correct thread.
			Interop.ThrowOnWrongThread();

			// The move back is wrapped by the shared handler, the same one InternalDo passes its
			// caught exceptions to.
			ReportUtilities.BlindCatchHandler(() =>
			{
				ReportsModule.ReportService.MoveReportSectionElement(_report.Layout.ProjectID, _report.URI, _elementName, _oldIndex);

			});
		}

		#endregion Private Methods
	}

}
