using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
	/// <summary>
	/// A dataset given to benchmark comparisons (a catalog item or a map layer): its name, the object
	/// it stands for and its URI, and queries of its feature class, fields and rows.
	/// </summary>
	internal abstract class InputDatasetBase
	{
		/// <summary>
		/// One field of the dataset: its name, alias and type.
		/// </summary>
		public record FieldInfo(string Name, string Alias, FieldType Type);

		public abstract string Name { get; }
		public abstract object Value { get; }
		public abstract string Uri { get; }
		public abstract Task<DataTable> QueryDataTableAsync(List<string> fields);
		public abstract Task<string> QueryFeatureClassNameAsync();
		public abstract Task<IEnumerable<FieldInfo>> QueryFieldsInfoAsync();
		public abstract Task<string> QueryOidField();
		public abstract Task<FeatureClass> GetFeatureClass();
		/// <summary>
		/// The value handed to a geoprocessing tool as this input.
		/// </summary>
		public abstract Task<object> GetGpValue();
		public abstract Task<string> QueryDisplayFieldNameAsync();
	}
}
