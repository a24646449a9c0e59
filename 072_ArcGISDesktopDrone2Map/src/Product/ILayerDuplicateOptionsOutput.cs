/*
 * A single read-only flag for whether layer duplication is supported.
 */
namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal interface ILayerDuplicateOptionsOutput
    {
        bool IsLayerDuplicateSupported { get; }
    }
}
