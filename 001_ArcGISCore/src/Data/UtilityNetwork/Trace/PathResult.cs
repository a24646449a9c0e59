/*
 * Trace result that holds ordered paths, stored as given, alongside the nearest-neighbor result
 * kept by Result.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	public sealed class PathResult : Result
	{
		public IReadOnlyList<OrderedTracePath> Paths { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PathResult(NearestNeighborResult nearestNeighborResult, IReadOnlyList<OrderedTracePath> orderedPaths)
			: base(nearestNeighborResult)
		{
			Paths = orderedPaths;
		}
	}
}
