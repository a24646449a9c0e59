/*
 * Private 0, public 1, protected 2; NetworkDiagramAccessType numbers these differently.
 */
namespace ArcGIS.Core.Data {
  public enum VersionAccessType { Private, Public, Protected }
}
