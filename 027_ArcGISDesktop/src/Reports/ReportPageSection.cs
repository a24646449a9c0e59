using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// A report section that stands as pages of its own (its definition a CIMReportPageSection, which
	/// says whether its pages are numbered), such as a page that holds a whole layout.
	/// </summary>
	public abstract class ReportPageSection : ReportSectionElement
	{
		internal ReportPageSection(IElementContainer container, Report report)
			: base(container, report)
		{
		}
	}
}
