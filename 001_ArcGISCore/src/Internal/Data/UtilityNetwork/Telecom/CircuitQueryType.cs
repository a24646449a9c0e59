/*
 * Query selectors valued 1 to 3; All equals Start and Stop combined bitwise.
 */
namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    public enum CircuitQueryType
    {
        Start = 1,
        Stop = 2,
        All = 3
    }
}
