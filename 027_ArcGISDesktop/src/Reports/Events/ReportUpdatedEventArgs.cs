using System;

namespace ArcGIS.Desktop.Reports.Events
{
	/// <summary>
	/// Represents the event arguments for report updated.
	/// </summary>
	public class ReportUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ArcGIS.Desktop.Reports.Events.ReportUpdatedEventArgs" /> class.
		/// </summary>
		/// <param name="report">The report.</param>
		public ReportUpdatedEventArgs(Report report)
		{
			// The report is stored unchecked, and the public setter lets it be replaced after
			// construction.
			Report = report;
		}

		/// <summary>
		/// The report
		/// </summary>
		public Report Report { get; set; }
	}
}
