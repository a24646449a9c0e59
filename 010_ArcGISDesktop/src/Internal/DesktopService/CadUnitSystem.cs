/*
 * Two unit systems: Metric is 0, Imperial is 1.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    public enum CadUnitSystem
    {
        Metric,
        Imperial
    };
}
