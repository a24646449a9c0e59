namespace ArcGIS.Desktop.Reports
{
	public abstract partial class ReportSectionElement
	{
		/// <summary>
		/// The data source of the section: a report section's or a related report section's own (the sections that
		/// FindContainerReportSection gives); the other sections have none.
		/// </summary>
		internal ReportDataSource DataSource => (this as ReportSection)?.DataSource ?? (this as ReportRelateSection)?.DataSource;
	}
}
