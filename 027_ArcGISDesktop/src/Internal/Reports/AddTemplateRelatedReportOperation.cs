using System;
using System.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;

namespace ArcGIS.Desktop.Internal.Reports
{
	/// <summary>
	/// Undoable step that adds a related report from a template file to a report template, after the named
	/// section (the report commands' related report on a template; a regular report opens the wizard instead).
	/// Undo removes the sections the service added, as AddSubReportOperation does.
	/// </summary>
	class AddTemplateRelatedReportOperation : Operation
	{
		readonly Report _report;
		readonly string _insertSectionName;
		readonly string _templatePath;

		/// <summary>The sections the service added; null until the add ran.</summary>
		string[] _addedSectionElementNames;

		public AddTemplateRelatedReportOperation(Report report, string insertSectionName, string templatePath)
		{
			_report = report;
			_insertSectionName = insertSectionName;
			_templatePath = templatePath;
		}

		public override string Name => ReportRes.OperationAddRelatedReport;

		public override string Category => ReportRes.OperationsCategoryReport;

		protected override Task DoAsync() => QueuedTask.Run(() => InternalDo(), TaskCreationOptions.None);

		protected override bool Do() => InternalDo();

		protected override Task RedoAsync() => DoAsync();

		protected override Task UndoAsync() => QueuedTask.Run(() => InternalUndo(), TaskCreationOptions.None);

		private bool InternalDo()
		{
			Interop.ThrowOnWrongThread();
			try
			{
				_addedSectionElementNames = ReportsModule.ReportService.AddTemplateRelatedReport(_report.Layout.ProjectID, _report.URI, _insertSectionName, _templatePath);
				if (_addedSectionElementNames == null || _addedSectionElementNames.Length == 0)
					return false;
				foreach (var elementName in _addedSectionElementNames)
				{
					var sectionElement = _report.Layout.FindElement(elementName) as ReportSectionElement;
					Mapping.Utilities.NonAwaitScheduleUIThread(() =>
						ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, sectionElement, elementName, ReportEventHint.SectionElementAdded)),
						System.Windows.Threading.DispatcherPriority.Normal);
				}
				return true;
			}
			catch (Exception e)
			{
				ReportUtilities.BlindCatchHandler(e);
			}
			return false;
		}

		private void InternalUndo()
		{
			Interop.ThrowOnWrongThread();
			ReportUtilities.BlindCatchHandler(() =>
			{
				foreach (var elementName in _addedSectionElementNames ?? Array.Empty<string>())
				{
					ReportsModule.ReportService.RemoveReportSectionElement(_report.Layout.ProjectID, _report.URI, elementName);
					Mapping.Utilities.NonAwaitScheduleUIThread(() =>
						ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, null, elementName, ReportEventHint.SectionElementRemoved)),
						System.Windows.Threading.DispatcherPriority.Normal);
				}
			});
		}
	}
}
