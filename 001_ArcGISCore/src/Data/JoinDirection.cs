/*
 * Join direction, forward being 0, the default, and backward 1.
 */
namespace ArcGIS.Core.Data {
  public enum JoinDirection { Forward, Backward }
}
