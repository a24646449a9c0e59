using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// A page section with the special ability whereby your contain one complete holistic layout,
	/// with certain appropriate constraints regarding elements, to sit inside this section
	/// e.g. you can contain a map frame rather than a scoped map frame
	/// </summary>
	public class ReportLayoutPageSection : ReportPageSection
	{
		/// <summary>
		/// A page section that embeds one whole layout, given by its URI.
		/// </summary>
		private string _layoutURI;

		internal const string TypeName = "ArcGIS.Desktop.Internal.Reports.ReportLayoutPageSection";

		internal ReportLayoutPageSection(IElementContainer container, Report report)
			: base(container, report)
		{
			ImagePath = @"Layout16";
			ElementType = LayoutElementType.ReportLayoutPageSection;
		}
		/// <summary>
		/// the URI of the based on layout
		/// </summary>
		public string LayoutURI
		{
			get
			{
				return _layoutURI;
			}
			internal set
			{
				SetProperty(ref _layoutURI, value, nameof(LayoutURI));
			}
		}
		internal override string Category
		{
			get
			{
				return ReportRes.CategoryLayoutPage;
			}
		}
		/// <summary>
		/// Copies LayoutURI from the CIM. Throws NullReferenceException if the element is not a
		/// CIMReportLayoutPageSection.
		/// </summary>
		internal override void Init(CIMElement cimElement)
		{
			base.Init(cimElement);
			LayoutURI = (cimElement as CIMReportLayoutPageSection).LayoutURI;
		}
		internal static string CaptionElement
		{
			get
			{
				return ReportRes.ReportLayoutPage;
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
				return CaptionElement;
			}
		}
		internal static string ConditionElement
		{
			get
			{
				return @"esri_reports_reportLayoutPageCondition";
			}
		}
		internal static string ConditionSubElement
		{
			get
			{
				return @"esri_reports_subElementReportLayoutPageCondition";
			}
		}
		/// <summary>
		/// Instance member, unlike the sibling sections: templates use their own context menu, so
		/// the choice depends on the owning report.
		/// </summary>
		internal string ContextMenuId
		{
			get
			{
				// _report must be set here, or this throws NullReferenceException.
				if (this._report.IsTemplate)
					return @"esri_reportTemplates_reportLayoutPageContextMenu";
				else
					return @"esri_reports_reportLayoutPageContextMenu";
			}
		}
	}
}
