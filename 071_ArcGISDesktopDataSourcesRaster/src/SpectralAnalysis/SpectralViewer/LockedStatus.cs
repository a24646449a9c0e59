/*
 * Two-state lock flag for the spectral viewer, with Unlocked as 0 and the default.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
    internal enum LockedStatus
    {
        Unlocked,
        Locked,
    }
}
