using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
	/// <summary>
	/// Reads a feature class into a table for the benchmark grid. Must run on the queued worker thread.
	/// </summary>
	internal static class FeatureClassExtensions
	{
		/// <summary>
		/// One column a field, in the order given (all fields of the class when none are given), and
		/// one row a feature; null field values become DBNull.
		/// </summary>
		public static DataTable ToDataTable(this FeatureClass featureClass, List<string> fields)
		{
			var names = fields != null && fields.Count > 0
				? fields
				: featureClass.GetDefinition().GetFields().Select(f => f.Name).ToList();
			var table = new DataTable(featureClass.GetName());
			foreach (var name in names)
			{
				table.Columns.Add(name, typeof(object));
			}
			var filter = new QueryFilter { SubFields = string.Join(",", names) };
			using (RowCursor cursor = featureClass.Search(filter, false))
			{
				while (cursor.MoveNext())
				{
					using (Row row = cursor.Current)
					{
						table.Rows.Add(names.Select(n => row[n] ?? DBNull.Value).ToArray());
					}
				}
			}
			return table;
		}
	}
}
