/*
 * Pairs a field name with the statistic to show for it in report text.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Reports
{
	public struct ReportFieldStatistic
	{
		#region Properties

		public string Field { get; set; }
		public FieldStatisticsFlag Statistic { get; set; }

		#endregion Properties
	}
}
