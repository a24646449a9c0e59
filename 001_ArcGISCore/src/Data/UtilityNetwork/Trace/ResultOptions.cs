/*
 * Mutable options for shaping trace results. Geometry is off by default, and the attribute and
 * field collections start as null.
 */
using System.Collections.Generic;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public sealed class ResultOptions
	{
		public bool IncludeGeometry { get; set; }

		public List<string> NetworkAttributes { get; set; }

		public Dictionary<NetworkSource, List<string>> ResultFields { get; set; }

		public ResultOptions()
		{
			IncludeGeometry = false;
		}
	}
}
