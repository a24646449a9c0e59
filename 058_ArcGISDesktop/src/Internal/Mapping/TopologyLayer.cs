using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Composite layer that also implements ITopologyLayerContainer; it adds no members of its own.
	/// </summary>
	public sealed class TopologyLayer : CompositeLayer, ITopologyLayerContainer
	{
		internal TopologyLayer() : base() { }

	}
}
