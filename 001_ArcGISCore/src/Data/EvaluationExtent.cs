/*
 * Evaluation covers the full extent (0, the default) or the visible one (1).
 */
namespace ArcGIS.Core.Data {
  public enum EvaluationExtent { Full, Visible }
}
