/*
 * Contract for one compared field: its name, base and comparison values, and an equivalence flag.
 */
namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
	internal interface IChangeReportFields
	{
		string FieldName { get; }
		string ComparisonValue { get; }
		string BaseValue { get; }
		bool Equivalent { get; }
	}
}
