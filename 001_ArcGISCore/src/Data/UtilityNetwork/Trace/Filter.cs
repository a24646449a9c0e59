using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// <see cref="Filter"/> contains options for a utility network trace controlling traversability.
	/// </summary>
	public sealed class Filter
	{
		/// <summary>
		/// Only internal code creates filters. The scope starts as JunctionsAndEdges, so both are
		/// affected until a caller changes it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Filter()
		{
			Scope = TraversabilityScope.JunctionsAndEdges;
		}

		/// <summary>
		/// <see cref="Condition"/> instance specifying the barriers that defined the location in the connectivity graph where traversability stops.
		/// These may be set for any type of trace.
		/// </summary>
		public Condition Barriers { get; set; }

		/// <summary>
		/// <see cref="TraversabilityScope"/> enum value setting the portion of a network element that defines the barriers (Junctions Only or Edges Only).
		/// </summary>
		public TraversabilityScope Scope { get; set; }

		/// <summary>
		/// A collection of <see cref="FunctionBarrier"/> instances representing a utility network barrier function.
		/// </summary>
		public IReadOnlyList<FunctionBarrier> FunctionBarriers { get; set; }

		/// <summary>
		/// <para><see cref="NetworkAttribute"/> defining the location in the connectivity graph where traversability stops. This network attribute must be of either double or Long Integer data type, where based on the value of each attribute, traversal stops.</para>
		/// </summary>
		public NetworkAttribute BitsetNetworkAttribute { get; set; }

		/// <summary>
		/// <see cref="NearestNeighbor"/> class to restrict the distance for traversals.
		/// </summary>
		/// <remarks>Accepted only for OutOfContext traces.</remarks>
		public NearestNeighbor NearestNeighbor { get; set; }
	}
}
