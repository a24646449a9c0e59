/*
 * Gives a default layer order and a settable flag that blocks adding to a map.
 */
namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface IAddableToMap
    {
        int LayerOrderDefault { get; }

        bool BlockAddToMap { get; set; }
    }
}
