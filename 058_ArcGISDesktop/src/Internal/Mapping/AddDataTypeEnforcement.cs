/*
 * Type enforcement choices numbered 0 to 4; AcceptAny is 0 and therefore the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  internal enum AddDataTypeEnforcement
  {
    AcceptAny,
    EnforceLayer,
    EnforceStandaloneTable,
    EnforceStandaloneVideo,
    EnforceElevationSurfaceLayer,
  }
}
