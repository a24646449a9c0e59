/*
 * Holds one settable output folder path for the reporting page.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
	internal class ReportingPageModel
	{
		public string OutputFolderPath { get; set; }
	}
}
