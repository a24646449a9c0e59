/*
 * Represents a report's group footer section as a layout element. It exposes the grouping field
 * read from its CIM definition, along with a localized category and caption and fixed condition
 * and context-menu ids.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Reports
{
	public class ReportGroupFooter : ReportSectionElement
	{
		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportGroupFooter";

		internal ReportGroupFooter(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = @"GroupFooter16";
			ElementType = LayoutElementType.ReportGroupFooter;
		}
		internal override string Category
		{
			get
			{
				return ReportRes.CategoryGroupFooter;
			}
		}
		public string GroupFieldName
		{
			get
			{
				// Requires CIMElement to be a CIMGroupFooter; for any other type the as-cast
				// yields null and reading Field throws.
				return (this.CIMElement as CIMGroupFooter).Field;
			}
		}
		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportGroupFooter;
			}
		}
		internal static string CaptionFormat
		{
			get
			{
				return string.Format(ReportRes.FormatNameFmt, CaptionElement);
			}
		}
		internal static string CaptionForSubElement
		{
			get
			{
				// Sub-element captions reuse the element caption unchanged.
				return CaptionElement;
			}
		}
		internal static string ConditionElement
		{
			get
			{
				return @"esri_reports_reportGroupFooterCondition";
			}
		}
		internal static string ConditionSubElement
		{
			get
			{
				return @"esri_reports_subElementReportGroupFooterCondition";
			}
		}
		internal static string ContextMenuId
		{
			get
			{
				return @"esri_reports_reportGroupFooterContextMenu";
			}
		}
	}
}
