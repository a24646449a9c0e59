/*
 * Exposes an integer priority as a spectral profile source, left out of JSON.
 */
namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface ISpectralProfileChartSource
    {
        [Newtonsoft.Json.JsonIgnore]
        int SpectralProfileSourcePriority
        { get; }
    }
}
