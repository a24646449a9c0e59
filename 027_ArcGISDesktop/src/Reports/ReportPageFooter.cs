/*
 * Represents a report's page footer section as a layout element. It carries a localized category
 * and caption, and fixed string ids for its conditions and context menu.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Reports
{
	public class ReportPageFooter : ReportSectionElement
	{
		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportPageFooter";

		internal ReportPageFooter(IElementContainer container, Report report)
			: base(container, report)
		{
			// Each instance is given the page footer icon key and element type at construction,
			// after the base constructor has run.
			ImagePath = "PageFooter16";
			ElementType = LayoutElementType.ReportPageFooter;
		}
		internal override string Category
		{
			get
			{
				return ReportRes.CategoryPageFooter;
			}
		}
		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportPageFooter;
			}
		}
		internal static string CaptionFormat
		{
			get
			{
				// Recomputed on every read from the shared name format resource.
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
				return @"esri_reports_reportPageFooterCondition";
			}
		}
		internal static string ConditionSubElement
		{
			get
			{
				return @"esri_reports_subElementReportPageFooterCondition";
			}
		}
		internal static string ContextMenuId
		{
			get
			{
				return @"esri_reports_reportPageFooterContextMenu";
			}
		}
	}
}
