// Declares the map tools' namespace, which view models name in a using line (ElevationPointFromDEMViewModel),
// while the tools in this folder still wait on the module (IsLicensed, CrosshairCursor). Holds no type.
namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
}
