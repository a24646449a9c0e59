using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Topology
{
	/// <summary>
	/// The graph of the topological elements (nodes and edges) of a topology in an extent, as
	/// <see cref="Topology.BuildGraph"/> hands it to its callback.
	/// </summary>
	public sealed class TopologyGraph : CoreObjectsBase
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TopologyGraph(IntPtr topologyGraphHandle, Topology topology)
		{
			if (topologyGraphHandle == IntPtr.Zero)
				throw new ArgumentNullException(nameof(topologyGraphHandle));
			Topology = topology;
			Attach(topologyGraphHandle);
		}

		/// <summary>Placeholder class id: it stands for the absent engine's id of the topology graph.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override Guid GetCLSID() => PlaceholderGuid.For("ArcGIS.Core.Data.Topology.TopologyGraph");

		/// <summary>Gets the topology the graph was built from.</summary>
		public Topology Topology { get; }
	}
}
