/*
 * Three choices for calculating statistics: ask, always or never.
 */
namespace ArcGIS.Desktop.Core
{
	public enum CalculateStatisticOption
	{
		Prompt = 0,
		AlwaysCalculate = 1,
		NeverCalculate = 2
	}
}
