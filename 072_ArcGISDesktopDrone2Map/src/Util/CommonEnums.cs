/*
 * Small shared enums for unit axes, profile kinds and toast notice kinds.
 */
namespace ArcGIS.Desktop.Drone2Map.Util
{
    public enum UnitTypeEnum { Vertical, Horizontal }
    
    public enum ProfileTypeEnum { Elevation, Spectral }
    internal enum ToastType { Success, Error, Warning, Stop }
}
