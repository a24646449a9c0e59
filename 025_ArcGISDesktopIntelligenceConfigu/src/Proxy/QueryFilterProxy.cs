/*
 * Wraps a QueryFilter behind IQueryFilter; Filter returns the same instance that was passed to the
 * constructor.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class QueryFilterProxy : IQueryFilter
	{
		internal QueryFilter ProxyTarget { get; }

		internal QueryFilterProxy(QueryFilter queryFilter)
		{
			ProxyTarget = queryFilter;
		}

		public QueryFilter Filter => ProxyTarget;
	}
}
