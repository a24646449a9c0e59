/*
 * On conflict, either abort (0, the default) or continue (1).
 */
namespace ArcGIS.Core.Data {
  public enum ConflictResolutionMethod { Abort, Continue }
}
