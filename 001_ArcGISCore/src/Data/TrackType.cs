/*
 * Tracking kinds: none 0, spatial 1, attribute only 2.
 */
namespace ArcGIS.Core.Data {
  public enum TrackType {
    None,
    Spatial,
    AttributeOnly,
  }
}
