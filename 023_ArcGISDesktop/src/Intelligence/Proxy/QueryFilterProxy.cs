/*
 * Wraps a QueryFilter behind IQueryFilter; Filter returns the same wrapped object as ProxyTarget,
 * so interface callers can reach it.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  internal class QueryFilterProxy : IQueryFilter
  {
    internal QueryFilter ProxyTarget { get; }

    internal QueryFilterProxy(QueryFilter queryFilter)
    {
      ProxyTarget = queryFilter;
    }
    public QueryFilter Filter => ProxyTarget;
  }
}
