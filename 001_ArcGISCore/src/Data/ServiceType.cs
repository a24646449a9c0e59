/*
 * Service kinds, Unknown as the default 0 through ImageService at 4.
 */
namespace ArcGIS.Core.Data {
  public enum ServiceType { Unknown, FeatureService, MapService, GeometryService, ImageService }
}
