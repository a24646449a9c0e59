/*
 * Two query kinds, simple and advanced, with implicit values 0 and 1.
 */
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Controls.QueryBuilder
{
	internal enum QueryType
	{
		SIMPLE_QUERY,
		ADVANCED_QUERY
	}
}
