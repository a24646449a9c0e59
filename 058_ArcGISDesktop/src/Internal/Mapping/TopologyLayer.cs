using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Topology;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Composite layer that also implements ITopologyLayerContainer; it adds no members of its own.
	/// </summary>
	public sealed class TopologyLayer : CompositeLayer, ITopologyLayerContainer
	{
		internal TopologyLayer() : base() { }

		/// <summary>The topology the layer draws, opened from the layer's data connection.</summary>
		public Topology GetTopology() => OpenDatasetOfDataConnection<Topology>();

	}
}
