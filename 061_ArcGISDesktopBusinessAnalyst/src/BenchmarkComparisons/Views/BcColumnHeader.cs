/*
 * Holds the name text shown in one column header.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Views
{
	internal class BcColumnHeader
	{
		public string Name { get; set; }
	}
}
