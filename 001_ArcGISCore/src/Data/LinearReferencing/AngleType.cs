/*
 * Angle kind: tangent is 0, the default, and normal is 1.
 */
namespace ArcGIS.Core.Data.LinearReferencing {
  public enum AngleType { Tangent, Normal }
}
