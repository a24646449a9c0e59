/*
 * Error is 1 and Warning 2; zero names no violation kind.
 */
namespace ArcGIS.Core.Data {
  public enum ContingencyViolationType {
    Error = 1,
    Warning,
  }
}
