/*
 * Points a report's layout page section at a different layout as an undoable operation. DoAsync
 * and RedoAsync run InternalDo on the worker thread through QueuedTask, and Do runs it directly.
 * On first use, Initialize records the section's current layout URI and resolves the new one. It
 * takes that URI from a project layout item, or loads a layout file through the report service.
 * InternalDo and InternalUndo both query the section's CIM definition from the element service,
 * set its LayoutURI to the new or old value, write it back, publish a replaced event on the UI
 * thread and refresh the report's TOCs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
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
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Reports.Events;

namespace ArcGIS.Desktop.Internal.Reports
{
	class ReplaceLayoutPageOperation : Operation
	{
		Report _report;
		Item _layoutItem;
		string _layoutPageSectionName;
		string _newLayoutURI;
		/// <summary>
		/// Layout URI the section held before the first Do, which undo writes back; it stays null
		/// if the section was not found or was not a layout page section.
		/// </summary>
		string _oldLayoutURI;

		// Used to keep the CIMPayload persisted by the initialize at the right time.
		bool _initialized;

		public ReplaceLayoutPageOperation(Report report, Item layoutItem, string layoutPageSectionName)
		{
			_report = report;
			_layoutItem = layoutItem;
			_layoutPageSectionName = layoutPageSectionName;
			_initialized = false;
		}

		#region Overridden Methods

		public override string Name
		{
			get { return string.Format(ReportRes.OperationReplaceLayoutPage, _layoutPageSectionName); }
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

			// Initialize does its work only once, so a redo reuses the URI resolved the first time
			// instead of loading the file again.
			Initialize();
			// An unresolved new URI, for example from a project item whose GetLayout returned
			// null, ends the operation before anything changes.
			if (string.IsNullOrEmpty(_newLayoutURI))
			{
				return false;
			}

			try
			{
				// now changed the LayoutUri to the one just created
				var sectionNames = new string[] { _layoutPageSectionName };
				// The section's full definition is queried from the element service, deserialized,
				// edited and serialized back for UpdateElements.
				var plds = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, ServiceContracts.SerializationFlags.complete);
				// A null or empty query result, or an element that is not a layout page section,
				// returns false without any update.
				if (plds?.Any() != true) { return false; }
				var ce = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(plds)?.FirstOrDefault();
				var cimPageSection = ce as CIMReportLayoutPageSection;
				if (cimPageSection == null) { return false; }
				cimPageSection.LayoutURI = _newLayoutURI;

				LayoutsModule.ElementService.UpdateElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, new DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimPageSection) }, 0, true);

				// The element is looked up again after the update so the event carries the section
				// in its new state.
				var newSectionElement = _report.Layout.FindElement(_layoutPageSectionName) as ReportSectionElement;

				// need to update the the TOC
				Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					// Do and undo both publish the replaced hint, since either way the page now
					// shows a different layout.
					ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, newSectionElement,
																						_layoutPageSectionName, ReportEventHint.SupplementalPageReplaced));
				}, System.Windows.Threading.DispatcherPriority.Normal);

				// Refresh TOCs
				_report.RefreshTOCs(false);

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

			try
			{
				var sectionNames = new string[] { _layoutPageSectionName };
				var plds = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, ServiceContracts.SerializationFlags.complete);
				var ce = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(plds)?.FirstOrDefault();
				// Only a layout page section gets its URI reset; an element of another type is
				// passed on unchanged.
				if (ce is CIMReportLayoutPageSection)
				{
					(ce as CIMReportLayoutPageSection).LayoutURI = _oldLayoutURI;
				}
				var s = ce.Serialize();

				LayoutsModule.ElementService.UpdateElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, new DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(ce) }, 0, true);

				var newSectionElement = _report.Layout.FindElement(_layoutPageSectionName) as ReportSectionElement;

				// need to update the the TOC
				Mapping.Utilities.NonAwaitScheduleUIThread(() =>
				{
					ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, newSectionElement,
																						_layoutPageSectionName, ReportEventHint.SupplementalPageReplaced));
				}, System.Windows.Threading.DispatcherPriority.Normal);

				// Refresh TOCs
				_report.RefreshTOCs(false);
			}
			catch (Exception E)
			{
				ReportUtilities.BlindCatchHandler(E);
			}
		}

		private void Initialize()
		{
			if (_initialized) return;

			try
			{
				// The flag is set before any work, so a failure below is not retried and later
				// runs keep whatever URIs were captured.
				_initialized = true;

				var sectionElement = _report.Layout?.FindElement(_layoutPageSectionName, true) as ArcGIS.Desktop.Layouts.Element;
				if (sectionElement != null)
				{
					var crls = sectionElement.CIMElement as CIMReportLayoutPageSection;
					if (crls != null)
					{
						// grab our old uri
						_oldLayoutURI = crls.LayoutURI;
					}
				}

				// A project layout item is used through its existing URI. Any other item is
				// treated as a file and loaded into the project, and the service returns the new
				// layout's URI.
				if (_layoutItem is LayoutProjectItem)
				{
					// set the new uri to the new layout
					var layout = (_layoutItem as LayoutProjectItem).GetLayout();
					if (layout != null)
					{
						_newLayoutURI = layout.URI;
					}
				}
				else
				{
					// create a copy on the report's layout
					var path = _layoutItem.Path;
					_newLayoutURI = ReportsModule.ReportService.LoadLayoutFromFile(_report.Layout.ProjectID, path);
				}
			}
			catch (Exception E)
			{
				ReportUtilities.BlindCatchHandler(E);
			}
		}

		#endregion Private Methods
	}
}
