/*
 * The three TIN element kinds: node is 0, edge 1 and triangle 2.
 */
namespace ArcGIS.Core.Data.Analyst3D {
  public enum TinElementType { Node, Edge, Triangle }
}
