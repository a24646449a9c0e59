/*
 * Linear referencing events are lines (0, the default) or points (1).
 */
namespace ArcGIS.Core.Data.LinearReferencing {
  public enum EventType { Line, Point }
}
