/*
 * Adds a sub-report to a report as an undoable operation. DoAsync and RedoAsync queue InternalDo
 * onto the worker thread through QueuedTask, while Do calls it on the current thread. InternalDo
 * sends the report service one of two things: the serialized CIM definition of a project report,
 * or the item's file path. It then stores the names of the section elements the service created
 * and publishes one section-changed event per name on the UI thread. InternalUndo reuses those
 * stored names to remove each element and publish matching removal events, so undo relies on an
 * earlier Do having filled them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;

namespace ArcGIS.Desktop.Internal.Reports
{
	class AddSubReportOperation : Operation
	{
		Report _report;
		Item _reportItem;
		int _insertIndex;
		bool _adjustPageSize;

		/// <summary>
		/// Names returned by the report service for the section elements it created; set by
		/// InternalDo and read by InternalUndo, which returns at once while this is still null.
		/// </summary>
		string[] _addedSectionElementNames;

		public AddSubReportOperation(Report report, Item reportItem, int insertIndex, bool adjustPageSize)
		{
			_report = report;
			_reportItem = reportItem;
			_insertIndex = insertIndex;
			_adjustPageSize = adjustPageSize;
		}

		#region Overridden Methods

		public override string Name
		{
			get { return string.Format(ReportRes.OperationAddSubReport); }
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
				// A project report item is added from its in-memory definition, and any other item
				// from the file at its path.
				if (_reportItem is ReportProjectItem)
				{
					var toAdd = (_reportItem as ReportProjectItem).GetReport();
					if (toAdd == null)
						return false;

					var cimDefinitionXML = XmlUtil.ToXml(toAdd.GetDefinition());

					// When the definition serializes to an empty string the service is not called
					// and _addedSectionElementNames keeps its previous value.
					if (!string.IsNullOrEmpty(cimDefinitionXML))
					{
						_addedSectionElementNames = ReportsModule.ReportService.AddSubReport(_report.Layout.ProjectID, _report.URI, cimDefinitionXML, _insertIndex, _adjustPageSize);
					}
				}
				else
				{
					string path = _reportItem.Path;

					_addedSectionElementNames = ReportsModule.ReportService.AddSubReportFromFile(_report.Layout.ProjectID, _report.URI, path, _insertIndex, _adjustPageSize, false);
				}

				// Returns true only when the service reported at least one created element; an
				// empty array falls through to false.
				if (_addedSectionElementNames.Count() > 0)
				{
					foreach (var elementName in _addedSectionElementNames)
					{
						var sectionElement = _report.Layout.FindElement(elementName) as ReportSectionElement;

						ReportEventHint hint = ReportEventHint.SectionElementAdded;
						// Supplemental pages get their own hint so listeners can tell them apart
						// from ordinary sections.
						if (sectionElement.IsSupplementalPageSectionElement())
							hint = ReportEventHint.SupplementalPageAdded;

						// Publishing is scheduled onto the UI thread and not awaited, so this
						// method returns without waiting on subscribers.
						Mapping.Utilities.NonAwaitScheduleUIThread(() =>
						{
							ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, sectionElement, elementName, hint));

						}, System.Windows.Threading.DispatcherPriority.Normal);
					}
					return true;
				}
			}
			catch (Exception E)
			{
				// Exceptions go to the shared handler and the operation reports failure by
				// returning false instead of throwing.
				ReportUtilities.BlindCatchHandler(E);
			}

			return false;
		}

		private void InternalUndo()
		{
			// Test to make sure we are on the correct thread.
			Interop.ThrowOnWrongThread();

			if (_addedSectionElementNames == null)
				return;

			ReportUtilities.BlindCatchHandler(() =>
			{
				foreach (var elementName in _addedSectionElementNames)
				{
					// The element is looked up before it is removed, because the hint depends on
					// whether it is a supplemental page and it cannot be inspected afterwards.
					var sectionElement = _report.Layout.FindElement(elementName) as ReportSectionElement;

					ReportEventHint hint = ReportEventHint.SectionElementRemoved;
					if (sectionElement.IsSupplementalPageSectionElement())
						hint = ReportEventHint.SupplementalPageRemoved;

					// remove it from the report
					ReportsModule.ReportService.RemoveReportSectionElement(_report.Layout.ProjectID, _report.URI, elementName);

					Mapping.Utilities.NonAwaitScheduleUIThread(() =>
					{
						// The event carries a null element because the section has just been
						// removed from the layout.
						ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, null, elementName, hint));

					}, System.Windows.Threading.DispatcherPriority.Normal);
				}
			});
		}

        #endregion Private Methods
    }
}
