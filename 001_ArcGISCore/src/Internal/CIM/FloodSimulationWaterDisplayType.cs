/*
 * Water is drawn as fill, edges, or both, valued zero to two.
 */
namespace ArcGIS.Core.Internal.CIM
{
    public enum FloodSimulationWaterDisplayType
    {
        Fill,
        Edges,
        FillAndEdges
    }
}
