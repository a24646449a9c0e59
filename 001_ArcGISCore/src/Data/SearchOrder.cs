/*
 * Same order and values as the CIM esriSearchOrder: spatial 0, attribute 1.
 */
namespace ArcGIS.Core.Data {
  public enum SearchOrder { Spatial, Attribute }
}
