/*
 * Two label engines: Standard is 0, the default, and Maplex is 1.
 */
namespace ArcGIS.Core.Data {
  public enum LabelEngine { Standard, Maplex }
}
