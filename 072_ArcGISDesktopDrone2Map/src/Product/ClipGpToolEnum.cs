/*
 * Four clip tool choices; None is last at value 3, so the default 0 is AnalysisClip.
 */
namespace ArcGIS.Desktop.Drone2Map.Product
{
    internal enum ClipGpToolEnum
    {
        AnalysisClip,
        ManagementClip,
        ExtractLAS,
        None
    }
}
