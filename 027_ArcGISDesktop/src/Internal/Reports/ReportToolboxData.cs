/*
 * Pastes report elements from the clipboard into the active section of a report view, and makes a
 * disposable copy of a report. PasteElements reads XML text stored under a named clipboard format
 * and deserializes it on the QueuedTask thread into CIM elements, optional field properties, and
 * the source layout URI, unit and extent. It then passes them to a PasteReportElementOperation run
 * by the layout's operation manager. HasAttachmentFrame keeps attachment frames out of every
 * section but Details. TemporaryReportClone copies a report through JSON export and import and
 * removes the copy on Dispose.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Reports;


namespace ArcGIS.Desktop.Internal.Reports {
	[Serializable]
	public class ReportElementClippboardContents : ClipboardContents {
		/// <summary>
		/// Gets or Sets the field properties
		/// </summary>
		public string FieldProperties { get; set; }
	}

	class ReportClipboardUtil {
		internal static async System.Threading.Tasks.Task PasteElements(ReportViewInternal reportView) {
			// try to read clipboard content and convert to a CIM element
			if (reportView?.Report?.ActiveSection == null) return;
			// GetData gives null when nothing is stored under this format, and the as cast gives
			// null for non-string data; either way the next line ends the paste.
			var data = System.Windows.Clipboard.GetData("ArcGIS Report Element") as string;
			if (string.IsNullOrEmpty(data)) return;
			CIMElement[] cimElements = null;
			CIMReportElementFieldProperties[] elementProperties = null;
			string srcLayoutURI = string.Empty;
			int srcUnitID = 0;
			WKSEnvelope srcExtent = new WKSEnvelope { };
			// Deserialization runs on the QueuedTask thread, so its results go into the locals
			// declared above and are read only after the await.
			await QueuedTask.Run(() => {
				//deserialize the XML to a ClipboardContents
				ReportElementClippboardContents clipboardContents = XmlUtil.DeserializeXML<ReportElementClippboardContents>(data, false);
				// make a copy of the clipboard.
				srcLayoutURI = clipboardContents.SourceURI;
				srcUnitID = clipboardContents.UnitID;
				srcExtent.XMin = clipboardContents.XMin;
				srcExtent.YMin = clipboardContents.YMin;
				srcExtent.XMax = clipboardContents.XMax;
				srcExtent.YMax = clipboardContents.YMax;
				cimElements = XmlUtil.DeserializeCIMArray<CIMElement>(clipboardContents.Elements);
				// Field properties are optional in the clipboard XML; without them
				// elementProperties stays null and is passed on as null.
				if (clipboardContents.FieldProperties != null)
					elementProperties = XmlUtil.DeserializeCIMArray<CIMReportElementFieldProperties>(clipboardContents.FieldProperties);
			});

			if (cimElements == null)
				// nothing to paste;
				return;

			var sectionURI = reportView.Report.ActiveSection.Name;

			// An attachment frame anywhere in the pasted set, even inside a group, cancels the
			// whole paste unless the active section is ReportDetails.
			if ((!(reportView.Report?.ActiveSection is ReportDetails)) && (HasAttachmentFrame(cimElements))) {
				// attachment frame can only be pasted inside Details section
				return;
			} else {
				var paste = new PasteReportElementOperation(reportView.Report, srcLayoutURI, srcExtent, srcUnitID, cimElements, elementProperties, sectionURI);
				await reportView.Layout.OperationManager.DoAsync(paste);
			}
		}

		internal static bool HasAttachmentFrame(CIMElement[] elements) {
			// Null or empty arrays hold no frame. Groups are searched recursively, so a group
			// inside a group that holds a CIMAttachmentFrame still returns true.
			if ((elements == null) || (elements.Count() <= 0))
				return false;
			foreach (var cimElement in elements) {
				if (cimElement is CIMAttachmentFrame) {
					return true;
				} else if (cimElement is CIMGroupElement) {
					if (HasAttachmentFrame(((cimElement as CIMGroupElement).Elements)))
						return true;
				}
			}
			return false;
		}
	}

	class TemporaryReportClone : IDisposable {
		internal TemporaryReportClone() { }
		internal void Create(Report report) {
			LayoutUtil.EnsureCIMThread();
			if (report == null)
				return;
			try {
				// The report is exported as JSON, imported back as a new report in the same
				// project, and loaded as a Report model. Any failure is logged, not thrown, and
				// leaves Report null.
				var json = ReportsModule.ReportService.QueryReportJSON(report.Layout.ProjectID, report.URI);
				var cloneUri = ReportsModule.ReportService.ImportReportJSON(report.Layout.ProjectID, json, true, true, true);
				Report = ReportsModule.Current.LoadReportModel(cloneUri);
			} catch (Exception ex) {
				ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, "TemporaryReportClone.Create: " + ex.Message, false);
			}
		}
		void IDisposable.Dispose() {
			// Removal is queued and not awaited, so it may finish after Dispose returns; errors
			// are only logged.
			QueuedTask.Run(() => {
				try {
					if (Report != null) {
						ReportsModule.ReportService.RemoveReport(Report.Layout.ProjectID, Report.URI, true);
					}
				} catch (Exception ex) {
					ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, "TemporaryReportClone.Dispose: " + ex.Message, false);
				}
			});
		}
		/// <summary>
		/// Gets the new report instance that has been created.
		/// </summary>
		internal Report Report { get; private set; }
	}
}
