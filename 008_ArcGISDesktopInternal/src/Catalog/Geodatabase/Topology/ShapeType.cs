using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
    /// <summary>
    /// Shape enumeration from ItemiInfo TopologyEditor 
    /// TopologyEditor.GetTopologyFCShapeTypes returns an array of Int32 with the possible Shape values that can be discovered for a 
    /// particular topology.  Each topology could be different so need to use this command
    /// </summary>
    internal enum ShapeType
    {
        /// <summary>
        /// Values are the mitaDorType codes, so an integer from the topology editor casts
        /// directly to this enum.
        /// </summary>
        Point = (int)mitaDorType.mitaDorPoint,
        Multipoint = (int)mitaDorType.mitaDorMultipoint,
        Line = (int)mitaDorType.mitaDorLine,
        Polygon = (int)mitaDorType.mitaDorPolygon,
        Multipatch = (int)mitaDorType.mitaDorMultiPatch,
        /// <summary>
        /// Maps to mitaDorNull for shapes the topology cannot classify.
        /// </summary>
        Unknown = (int)mitaDorType.mitaDorNull
    }
}
