/*
 * Three culvert profile shapes, valued zero to two in order.
 */
namespace ArcGIS.Core.Internal.CIM
{
    public enum FloodSimulationCulvertProfileType
    {
        Elliptical,
        Rectangular,
        Arched
    }
}
