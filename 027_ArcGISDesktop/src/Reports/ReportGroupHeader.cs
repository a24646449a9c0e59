/*
 * Represents a report's group header section as a layout element. It exposes the grouping field
 * read from its CIM definition, along with a localized category and caption and fixed condition
 * and context-menu ids.
 */
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Reports
{
	public class ReportGroupHeader : ReportSectionElement
	{

		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportGroupHeader";

		internal ReportGroupHeader(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = @"GroupHeader16";
			ElementType = LayoutElementType.ReportGroupHeader;
		}
		internal override string Category
		{
			get
			{
				return ReportRes.CategoryGroupHeader;
			}
		}
		public string GroupFieldName
		{
			get
			{
				// Requires CIMElement to be a CIMGroupHeader; for any other type the as-cast
				// yields null and reading Field throws.
				return (this.CIMElement as CIMGroupHeader).Field;
			}
		}
		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportGroupHeader;
			}
		}
		internal static string CaptionFormat
		{
			get
			{
				// Built on each read by inserting the caption into the shared
				// ReportRes.FormatNameFmt pattern.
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
				return @"esri_reports_reportGroupHeaderCondition";
			}
		}
		internal static string ConditionSubElement
		{
			get
			{
				return @"esri_reports_subElementReportGroupHeaderCondition";
			}
		}
		internal static string ContextMenuId
		{
			get
			{
				return @"esri_reports_reportGroupHeaderContextMenu";
			}
		}
	}
}
