/*
 * Public is 1, protected 2 and private 3; zero is not a member.
 */
namespace ArcGIS.Core.Data.NetworkDiagrams {
  public enum NetworkDiagramAccessType {
    PublicAccess = 1,
    ProtectedAccess,
    PrivateAccess,
  }
}
