/*
 * Evaluates the entire version (0, the default) or only its changes (1).
 */
namespace ArcGIS.Core.Data {
  public enum VersionEvaluationScope { EntireVersion, ChangesInVersion }
}
