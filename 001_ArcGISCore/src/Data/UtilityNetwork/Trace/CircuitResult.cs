using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <para>Provides results of a <see cref="UtilityNetwork.TraceCircuit"/> trace.</para>
	/// </summary>
	public sealed class CircuitResult : Result
	{
		/// <summary>
		/// The list of circuit paths is stored as given, without copying or validation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CircuitResult(NearestNeighborResult nearestNeighborResult, IReadOnlyList<CircuitPath> circuitPaths)
			: base(nearestNeighborResult)
		{
			CircuitPaths = circuitPaths;
		}

		/// <summary>
		/// The results of the <see cref="UtilityNetwork.TraceCircuit"/> trace.
		/// </summary>
		public IReadOnlyList<CircuitPath> CircuitPaths { get; }
	}
}
