using ArcGIS.Core.CIM;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// The expression type that the field calculator control offers beyond the label expression engines: SQL, which a
  /// calculation's preferred expression type may name (it takes no code block).
  /// </summary>
  internal static class LabelExpressionEngineExt
  {
    internal const LabelExpressionEngine SQL = (LabelExpressionEngine)700;
  }
}
