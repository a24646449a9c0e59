/*
 * Carries typed query results with their query parameters, a second parameter set and a total
 * count, all settable only inside the assembly.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core.Portal
{
	public sealed class PortalQueryResultSet<T>
	{
		internal PortalQueryResultSet()
		{

		}

		public PortalQueryParameters QueryParameters { get; internal set; }

		public PortalQueryParameters NextQueryParameters { get; internal set; }

		public int TotalResultsCount { get; internal set; }

		public IReadOnlyList<T> Results { get; internal set; }
	}
}
