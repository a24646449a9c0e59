/*
 * Removes a supplemental page section from a report as an undoable operation. DoAsync and
 * RedoAsync run InternalDo on the worker thread through QueuedTask, and Do runs it directly. On
 * its first successful run, InternalDo has Initialize cache the page's section element and a
 * serialized CIM payload of it. The removal then stores the index the service returns.
 * InternalUndo inserts the cached payload back at that index and publishes an added event, while
 * each removal publishes a removed event on the UI thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Reports;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Reports.Events;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports
{
	class RemoveSupplementalPageOperation : Operation
	{
		Report _report;
		string _suppPageName;
		ReportSectionElement _oldSectionElement;
		DesktopService.ICIMPayload _oldSectionPayload;
		/// <summary>
		/// Index returned by the removal; undo inserts the cached payload at this position to put
		/// the page back where it was.
		/// </summary>
		int _removedIndex;

		// Used to keep the CIMPayload persisted by the initialize at the right time.
		bool _initialized;

		public RemoveSupplementalPageOperation(Report report, string suppPageName)
		{
			_report = report;
			_suppPageName = suppPageName;
			_initialized = false;
		}

		#region Overridden Methods

		public override string Name
		{
			get { return string.Format(ReportRes.RemoveSupplementalPageOperationNameFmt, _suppPageName); }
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

			// Initialize Undo/Redo if not done previously.
			if (!Initialize())
			{
				// Nothing is removed when the element cannot be found, is not a page section, or
				// could not be serialized.
				return false;
			}

			try
			{
				// Remove it from the report
				_removedIndex = ReportsModule.ReportService.RemoveReportSectionElement(_report.Layout.ProjectID, _report.URI, _suppPageName);

				Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, null, _suppPageName, ReportEventHint.SupplementalPageRemoved));

				}, System.Windows.Threading.DispatcherPriority.Normal);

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

			ReportUtilities.BlindCatchHandler(() =>
			{
				// Add it back to the report
				ReportsModule.ReportService.InsertReportSectionElement(_report.Layout.ProjectID, _report.URI, _oldSectionPayload, _removedIndex);

				Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					// The added event carries the element object cached before the first removal,
					// not a fresh lookup.
					ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, _oldSectionElement, _suppPageName, ReportEventHint.SupplementalPageAdded));

				}, System.Windows.Threading.DispatcherPriority.Normal);
			});
		}

		/// <summary>
		/// Captures the element and its payload only on the first successful call; later calls, as
		/// on redo after undo, return true with the cached values. If the lookup fails or throws,
		/// _initialized stays false and the next call tries again.
		/// </summary>
		private bool Initialize()
		{
			if (!_initialized)
			{
				try
				{
					// cache the original layout page section
					_oldSectionElement = _report.Layout?.FindElement(_suppPageName) as ReportSectionElement;
					// Only ReportPageSection elements qualify; a missing name or any other section
					// type makes the operation fail.
					if (_oldSectionElement == null || !(_oldSectionElement is ReportPageSection))
					{
						return false;
					}

					// cim payload of the original section...
					_oldSectionPayload = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_oldSectionElement.CIMElement);

					// The flag is set only after the payload has been taken, so a failed
					// serialization leaves the operation uninitialized and unable to run.
					_initialized = true;
				}
				catch (Exception E)
				{
					ReportUtilities.BlindCatchHandler(E);
				}
			}

			return _initialized;
		}

		#endregion Private Methods
	}
}
