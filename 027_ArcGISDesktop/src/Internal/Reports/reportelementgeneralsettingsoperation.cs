/*
 * Sets the page-flow flags of one report section element as an undoable operation. Start on new
 * page and keep subsection together apply to every section element. Cover page applies to report
 * headers, repeat on every page to group headers, auto grow text and keep record together to
 * details, and align to bottom to report and group footers. On the first Do, Initialize copies the
 * element's current flags from its CIM definition into the _old fields. InternalDo and
 * InternalUndo then follow the same path: query the element's serialized CIM, deserialize it,
 * write the new or old flags for each type it matches, write it back with UpdateElements and
 * refresh the report's TOCs. Redo repeats Do, and Initialize runs only once, so undo always
 * restores the values read at the first Do.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;

namespace ArcGIS.Desktop.Internal.Reports
{
	internal partial class ReportElementGeneralSettingsOperation : Operation
	{
		private Report _report;
		private Layout _layout;
		private string _elementName = null;

		private bool _initialized;
		private bool _valid;

		/// <summary>
		/// The _new fields come from the constructor; the _old fields are filled by Initialize and
		/// stay false for flags the element's type does not carry.
		/// </summary>
		private bool _newStartOnNewPage = false;
		private bool _newRepeatOnEveryPage = false;
		private bool _oldStartOnNewPage = false;
		private bool _oldRepeatOnEveryPage = false;
		private bool _newCoverPage = false;
		private bool _oldCoverPage = false;
		private bool _newAutoGrowTextElements = false;
		private bool _oldAutoGrowTextElements = false;
		private bool _newRecordTogether = false;
		private bool _oldRecordTogether = false;
		private bool _newAlignToBottom = false;
		private bool _oldAlignToBottom = false;
		private bool _newSubsectionTogether = false;
		private bool _oldSubsectionTogether = false;

		public ReportElementGeneralSettingsOperation(Layout layout, string elementName, bool startOnNewPage, bool repeatOnEveryPage, bool coverPage, bool autoGrowTextElements,
			bool recordTogether, bool alignToBottom, bool subsectionTogether)
			: base()
		{
			_report = layout.FindReport();
			_layout = layout;
			_elementName = elementName;
			_newStartOnNewPage = startOnNewPage;
			_newRepeatOnEveryPage = repeatOnEveryPage;
			_newCoverPage = coverPage;
			_newAutoGrowTextElements = autoGrowTextElements;
			_newRecordTogether = recordTogether;
			_newAlignToBottom = alignToBottom;
			_newSubsectionTogether = subsectionTogether;
		}

		private void Initialize()
		{
			try
			{
				if (!_initialized)
				{
					// Set before the lookup, so the old values are read only once, even across
					// redo.
					_initialized = true;

					Element element = _layout.FindElement(_elementName) as Element;
					if (element != null)
					{
						CIMReportSectionElement reportSectionElement = element.CIMElement as CIMReportSectionElement;
						if (reportSectionElement != null)
						{
							_oldStartOnNewPage = reportSectionElement.StartOnNewPage;
							// A type that lacks the flag records false, e.g. a details element
							// gets RepeatOnEveryPage false; undo never writes this back, because
							// InternalUndo applies each flag only to matching types.
							_oldRepeatOnEveryPage = (reportSectionElement as CIMGroupHeader)?.RepeatOnEveryPage ?? false;
							_oldCoverPage = (reportSectionElement as CIMReportHeader)?.CoverPage ?? false;
							_oldAutoGrowTextElements = (reportSectionElement as CIMReportDetails)?.AutoGrowTextElements ?? false;
							_oldRecordTogether = (reportSectionElement as CIMReportDetails)?.KeepRecordTogether ?? false;
							_oldSubsectionTogether = reportSectionElement.KeepSubsectionTogether;
							// Report footers and group footers keep the align value in separate
							// types, so both are checked; an element matching neither keeps false.
							if (reportSectionElement is CIMReportFooter)
							{
								_oldAlignToBottom = (reportSectionElement as CIMReportFooter).AlignSubsectionToBottom;
							}
							if (reportSectionElement is CIMGroupFooter)
							{
								_oldAlignToBottom = (reportSectionElement as CIMGroupFooter).AlignSubsectionToBottom;
							}
						}
					}

					// Set even when the element is missing or not a CIM report section element;
					// the query in InternalDo then decides whether anything is written.
					_valid = true;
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
				// The same display name format is used for every section type.
				return String.Format(ReportRes.OperationSetGeneralGroupHeader, _elementName);
			}
		}

		public override string Category
		{
			get
			{
				return Resources.Operations_ElementCategory;
			}
		}

		protected override Task DoAsync()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalDo(), Progressor.None);
		}

		protected override bool Do()
		{
			InternalDo();
			return true;
		}

		internal void InternalDo()
		{
			// The thread check sits outside the try, so a wrong-thread call throws to the caller,
			// while service errors below go to BlindCatchHandler.
			Interop.ThrowOnWrongThread();

			try
			{
				Initialize();
				if (!_valid)
				{
					return;
				}
				var queryResult = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _layout.URI, new string[] { _elementName }, ServiceContracts.SerializationFlags.complete);
				// An empty result means the element is not in the layout, so nothing is changed.
				if (queryResult != null && queryResult.Length == 0)
				{
					return;
				}

				// Only the first deserialized element is used; anything that is not a report
				// section element ends the operation here.
				var reportSectionElement = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(queryResult)?.FirstOrDefault() as CIMReportSectionElement;
				if (reportSectionElement == null)
				{
					return;
				}
				// These two flags exist on every report section element and are written
				// unconditionally.
				reportSectionElement.StartOnNewPage = _newStartOnNewPage;
				reportSectionElement.KeepSubsectionTogether = _newSubsectionTogether;
				// The type checks are independent, so each type the element matches gets its own
				// flags set.
				if (reportSectionElement is CIMReportHeader)
				{
					((CIMReportHeader)reportSectionElement).CoverPage = _newCoverPage;
				}
				if (reportSectionElement is CIMGroupHeader)
				{
					((CIMGroupHeader)reportSectionElement).RepeatOnEveryPage = _newRepeatOnEveryPage;
				}
				if (reportSectionElement is CIMReportDetails)
				{
					((CIMReportDetails)reportSectionElement).AutoGrowTextElements = _newAutoGrowTextElements;
					((CIMReportDetails)reportSectionElement).KeepRecordTogether = _newRecordTogether;
				}
				if (reportSectionElement is CIMReportFooter)
				{
					((CIMReportFooter)reportSectionElement).AlignSubsectionToBottom = _newAlignToBottom;
				}
				if (reportSectionElement is CIMGroupFooter)
				{
					((CIMGroupFooter)reportSectionElement).AlignSubsectionToBottom = _newAlignToBottom;
				}

				// Writes the whole modified definition back under the same element name, replacing
				// the stored one.
				LayoutsModule.ElementService.UpdateElements(Project.Current.GetID(), _layout.URI, new string[] { _elementName },
					new DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize((CIMObject)reportSectionElement) }, 0.0, true);
				// Refreshes the TOCs after the write, so they show the updated element.
				_report.RefreshTOCs();
			}
			catch (Exception ex)
			{
				ReportUtilities.BlindCatchHandler(ex);
			}
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
			return LayoutUtil.MakeBasicServiceCall(() => InternalUndo(), Progressor.None);
		}

		internal void InternalUndo()
		{
			try
			{
				// Undo before any successful Initialize finds _valid false and changes nothing.
				if (!_valid)
				{
					return;
				}
				// Re-queries the current definition rather than caching one from Do, so only these
				// flags are reverted and other edits made since then stay.
				var queryResult = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _layout.URI, new string[] { _elementName }, ServiceContracts.SerializationFlags.complete);
				if (queryResult != null && queryResult.Length == 0)
				{
					return;
				}

				var reportSectionElement = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(queryResult)?.FirstOrDefault() as CIMReportSectionElement;
				if (reportSectionElement == null)
				{
					return;
				}
				reportSectionElement.StartOnNewPage = _oldStartOnNewPage;
				reportSectionElement.KeepSubsectionTogether = _oldSubsectionTogether;
				if (reportSectionElement is CIMReportHeader)
				{
					((CIMReportHeader)reportSectionElement).CoverPage = _oldCoverPage;
				}
				if (reportSectionElement is CIMGroupHeader)
				{
					((CIMGroupHeader)reportSectionElement).RepeatOnEveryPage = _oldRepeatOnEveryPage;
				}
				if (reportSectionElement is CIMReportDetails)
				{
					((CIMReportDetails)reportSectionElement).AutoGrowTextElements = _oldAutoGrowTextElements;
					((CIMReportDetails)reportSectionElement).KeepRecordTogether = _oldRecordTogether;
				}
				if (reportSectionElement is CIMReportFooter)
				{
					((CIMReportFooter)reportSectionElement).AlignSubsectionToBottom = _oldAlignToBottom;
				}
				if (reportSectionElement is CIMGroupFooter)
				{
					((CIMGroupFooter)reportSectionElement).AlignSubsectionToBottom = _oldAlignToBottom;
				}

				LayoutsModule.ElementService.UpdateElements(Project.Current.GetID(), _layout.URI, new string[] { _elementName },
					new DesktopService.ICIMPayload[] { LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize((CIMObject)reportSectionElement) }, 0.0, true);
				// Refreshed after the write, as in InternalDo.
				_report.RefreshTOCs();
			}
			catch (Exception ex)
			{
				// Undo failures are handled the same way as in InternalDo and are not rethrown.
				ReportUtilities.BlindCatchHandler(ex);
			}
		}
	}
}
