using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// The result of a <see cref="CircuitTracer"/>.
	/// </summary>
	public sealed class CircuitResult : Result
	{
		#region Internal methods (not CLS-compliant)

		/// <summary>
		/// Base Result state comes from the nearest neighbor result, and this class adds only the
		/// circuit paths.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitResult(NearestNeighborResult nearestNeighborResult, IReadOnlyList<CircuitPath> circuitPaths)
			: base(nearestNeighborResult)
		{
			// The list order is kept as supplied, which is the order the trace identified.
			CircuitPaths = circuitPaths;
		}

		#endregion

		/// <summary>
		/// The ordered paths that were identified by the trace.
		/// </summary>
		public IReadOnlyList<CircuitPath> CircuitPaths { get; }
	}
}
