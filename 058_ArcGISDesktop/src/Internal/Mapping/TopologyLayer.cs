using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core.Persist;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Topology;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Composite layer that also implements ITopologyLayerContainer; it adds no members of its own.
	/// </summary>
	public sealed class TopologyLayer : CompositeLayer, ITopologyLayerContainer
	{
		internal TopologyLayer() : base() { }

	}
}
