using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
	/// <summary>
	/// A dataset offered as benchmark input: its name, path and the object it stands for, and
	/// queries of its fields and rows.
	/// </summary>
	internal interface IFeatureItem
	{
		/// <summary>
		/// One field of the dataset: its name and alias.
		/// </summary>
		record FieldInfo(string Name, string AliasName);

		string Name { get; }
		string Path { get; }
		object Value { get; }
		Task<IEnumerable<FieldInfo>> QueryFieldsInfoAsync();
		Task<DataTable> QueryDataTableAsync(List<string> fields);
		Task<string> QueryOidField();
	}
}
