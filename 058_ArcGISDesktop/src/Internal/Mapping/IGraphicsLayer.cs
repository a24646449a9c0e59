/*
 * Exposes a graphics layer's spatial reference as a read-only property.
 */
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IGraphicsLayer
	{
		SpatialReference SpatialReference { get; }
	}
}
