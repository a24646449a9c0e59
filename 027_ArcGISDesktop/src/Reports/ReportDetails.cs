/*
 * Describes the detail section of a report as a layout element. The constructor fixes its icon key
 * and element type, and static properties supply the localized caption, a caption format built
 * from it, and fixed string ids for its conditions and context menu.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Reports
{
	public class ReportDetails : ReportSectionElement
	{
		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportDetails";

		internal ReportDetails(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = @"Details16";
			ElementType = LayoutElementType.ReportDetails;
		}
		internal override string Category
		{
			get
			{
				return ReportRes.CategoryDetails;
			}
		}

		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportDetails;
			}
		}
		internal static string CaptionFormat
		{
			get
			{
				// Built on each read by inserting the caption into the shared
				// ReportRes.FormatNameFmt pattern, so changing either resource string changes the
				// result.
				return string.Format(ReportRes.FormatNameFmt, CaptionElement);
			}
		}
		internal static string CaptionForSubElement
		{
			get
			{
				return CaptionElement;
			}
		}
		internal static string ConditionElement
		{
			get
			{
				return @"esri_reports_reportDetailsCondition";
			}
		}
		internal static string ConditionSubElement
		{
			get
			{
				return @"esri_reports_subElementReportDetailsCondition";
			}
		}
		internal static string ContextMenuId
		{
			get
			{
				return @"esri_reports_reportDetailsContextMenu";
			}
		}
	}
}
