/*
 * Whether annotation is placed (0, the default) or unplaced (1).
 */
namespace ArcGIS.Core.Data {
  public enum AnnotationStatus { Placed, Unplaced }
}
