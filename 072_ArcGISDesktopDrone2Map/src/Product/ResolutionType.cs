/*
 * Two resolution choices; AutoResolution, the first, is the default value.
 */
namespace ArcGIS.Desktop.Drone2Map.Product;

public enum ResolutionType
{
    AutoResolution,
    UserResolution
}
