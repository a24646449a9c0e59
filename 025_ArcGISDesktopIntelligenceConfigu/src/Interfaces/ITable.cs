using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Intelligence.Configuration.Interfaces
{
	/// <summary>
	/// Wraps a core Table, exposing its definition and search.
	/// </summary>
	internal interface ITable
	{
		ITableDefinition TableDefinition { get; set; }

		/// <summary>
		/// Calls the Table.Search with Asynchronously Lastly the original Gets wrapped in an Async call which loses the synchronous wait that can
		/// block the UI thread. Gets called by the WorkService when it refreshes child graph objects. With the addition of the CountRelatedObjects 
		/// method we can do really minimal queries on the tables.
		/// </summary>
		/// <param name="query"></param>
		/// <param name="useRecyclingCursor"></param>
		/// <returns></returns>
		RowCursor Search(IQueryFilter linkChartQueryFilter = null, bool useRecyclingCursor = true);

		Table ProxyTarget { get; }
	}
}
