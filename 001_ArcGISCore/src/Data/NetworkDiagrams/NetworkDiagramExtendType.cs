/*
 * Four ways to extend a diagram, numbered 1 to 4; zero names none.
 */
namespace ArcGIS.Core.Data.NetworkDiagrams {
  public enum NetworkDiagramExtendType {
    ExtendByConnectivity = 1,
    ExtendByTraversability,
    ExtendByAttachment,
    ExtendByContainment,
  }
}
