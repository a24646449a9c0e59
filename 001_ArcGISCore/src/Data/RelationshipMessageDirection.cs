/*
 * Message directions 1 to 4, None at 1; zero matches no member.
 */
namespace ArcGIS.Core.Data {
  public enum RelationshipMessageDirection {
    None = 1,
    Forward,
    Backward,
    Both,
  }
}
