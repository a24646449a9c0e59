/*
 * Body choices, Earth 0 through Other 3; IAreaOfUseInterop returns one.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

public enum CelestialBody
{
    Earth,
    Moon,
    Mars,
    Other
}
