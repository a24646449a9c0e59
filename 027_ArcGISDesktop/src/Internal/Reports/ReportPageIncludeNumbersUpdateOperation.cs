using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Reports
{
	/// <summary>
	/// Undoable step that turns page numbering on or off for one report page section.
	/// </summary>
	class ReportPageIncludeNumbersUpdateOperation : Operation
	{
		Report _report;
		string _pageSectionName;
		/// <summary>
		/// _oldIncludePageNumbers is read by Initialize and then read again in InternalDo just
		/// before the change, so undo restores the value that was present before the last Do.
		/// </summary>
		bool _newIncludePageNumbers;
		bool _oldIncludePageNumbers;

		// Used to keep the CIMPayload persisted by the initialize at the right time.
		bool _initialized;

		public ReportPageIncludeNumbersUpdateOperation(Report report, string pageSectionName, bool includePageNumbers)
		{
			_report = report;
			_pageSectionName = pageSectionName;
			_newIncludePageNumbers = includePageNumbers;
			_initialized = false;
		}

		#region Overridden Methods

		public override string Name
		{
			get { return string.Format(ReportRes.OperationUpdateIncludePageNumbers, _pageSectionName); }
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
			Initialize();

			try
			{
				// we want to update the 'IncludePageNumber' setting of the page section
				var pageSectionToUpdate = _report.Layout?.FindElement(_pageSectionName, true) as ArcGIS.Desktop.Layouts.Element;
				// Only report page sections carry IncludePageNumber; any other element makes the
				// step fail with no change.
				if (pageSectionToUpdate?.CIMElement is CIMReportPageSection crpsToUpdate)
				{
					// cache the old value
					_oldIncludePageNumbers = crpsToUpdate.IncludePageNumber;

					var sectionNames = new string[] { _pageSectionName };
					// The CIM object from the element is changed, then serialized and written back
					// through the element service.
					crpsToUpdate.IncludePageNumber = _newIncludePageNumbers;
					LayoutsModule.ElementService.UpdateElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, new DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(crpsToUpdate) }, 0, true);

					// Refresh TOCs
					_report.RefreshTOCs(false);

					return true;
				}
			}
			catch (Exception E)
			{
				ReportUtilities.BlindCatchHandler(E);
			}

			return false;
		}

		/// <summary>
		/// Undo starts from a fresh query rather than a cached copy, so that only IncludePageNumber
		/// is set back.
		/// </summary>
		private void InternalUndo()
		{
			// Test to make sure we are on the correct thread.
			Interop.ThrowOnWrongThread();

			try
			{
				var sectionNames = new string[] { _pageSectionName };
				// query the element - lets get back a cimpayload with the layout element cim object
				var plds = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, ServiceContracts.SerializationFlags.complete);
				// An empty query result leaves the section unchanged.
				if (plds?.Any() != true) { return; }
				var cims = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(plds);
				var ce = cims?.FirstOrDefault();
				if (ce is CIMReportPageSection)
				{
					(ce as CIMReportPageSection).IncludePageNumber = _oldIncludePageNumbers;
				}

				// update the element - feed in elementname, url and the same cimpayload we just got in
				LayoutsModule.ElementService.UpdateElements(Project.Current.GetID(), _report.Layout.URI, sectionNames, new DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(ce) }, 0, true);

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
				// Marked as done before the lookup, so even when the lookup throws, Initialize
				// does not run again on redo.
				_initialized = true;

				var pageSection = _report.Layout?.FindElement(_pageSectionName, true) as ArcGIS.Desktop.Layouts.Element;
				if (pageSection != null)
				{
					var psLayout = pageSection.CIMElement as CIMReportPageSection;
					if (psLayout != null)
					{
						// grab our old value
						_oldIncludePageNumbers = psLayout.IncludePageNumber;
					}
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
