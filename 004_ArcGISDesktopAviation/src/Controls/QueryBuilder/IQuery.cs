/*
 * Contract for a query: its kind, its filter text and its FROM clause.
 */
namespace ArcGIS.Desktop.Aviation.Controls.QueryBuilder
{
	internal interface IQuery
	{
		QueryType QueryType { get; set; }
		string Filter { get; set; }
		string FromClause { get; set; }
	}
}
