using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// The result of a <see cref="PathTracer"/>.
	/// </summary>
	public sealed class PathResult : Result
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// Exposes the ordered paths as Paths; the base gets the nearest neighbor result.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PathResult(NearestNeighborResult nearestNeighborResult, IReadOnlyList<OrderedPath> orderedPaths)
			: base(nearestNeighborResult)
		{
			Paths = orderedPaths;
		}

		#endregion

		/// <summary>
		/// The ordered paths that were identified by the trace.
		/// </summary>
		public IReadOnlyList<OrderedPath> Paths { get; }
	}
}
