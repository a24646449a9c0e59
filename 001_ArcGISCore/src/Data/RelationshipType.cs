/*
 * Simple is 1 and Composite 2; a zero value matches neither.
 */
namespace ArcGIS.Core.Data {
  public enum RelationshipType { Simple = 1, Composite }
}
