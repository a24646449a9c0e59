using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// Report exporting options for ExportPDF 
	/// </summary>
	public class ReportExportOptions
	{
		/// <summary>
		/// Defaults: export all pages, no label offset, and -1 as the total-page override.
		/// </summary>
		public ReportExportOptions()
		{
			this.StartingPageNumberLabelOffset = 0;
			this.TotalPageNumberOverride = -1;
			this.ExportPageOption = ExportPageOptions.AllPages;
			this.CustomPages = @"";
		}

		/// <summary>
		/// The starting page number label offset when the export option is <see cref="ExportPageOptions.CurrentPage"/>.
		/// </summary>
		public int StartingPageNumberLabelOffset { get; set; }

		/// <summary>
		/// Override the total number of page when the export option is <see cref="ExportPageOptions.CurrentPage"/>.
		/// </summary>
		public int TotalPageNumberOverride { get; set; }

		/// <summary>
		/// The export page option for how many pages to be exported.
		/// Default value is <see cref="ExportPageOptions.AllPages"/>.
		/// </summary>
		public ExportPageOptions ExportPageOption { get; set; }

		/// <summary>
		/// Specifies the page indices to be exported when the export option is <see cref="ExportPageOptions.CustomPages"/>.
		/// Example of page indices: "1,2-4,6-".
		/// </summary>
		public string CustomPages { get; set; }
	}
}
