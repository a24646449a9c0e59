/*
 * Returns the exclusion set as a mutable List of longs.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping
{
	internal interface IInternalFeatureExclusion
	{
		List<long> GetExclusionSet();
	}
}
