/*
 * Mutable set of filters for looking up named trace configurations. Every list starts as null
 * because the constructor sets nothing.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public class NamedTraceConfigurationQuery
	{
		public List<string> Creators { get; set; }

		public List<Guid> GlobalIDs { get; set; }

		public List<string> Names { get; set; }

		public List<string> Tags { get; set; }

		public NamedTraceConfigurationQuery()
		{
		}
	}
}
