/*
 * Two ways of joining conditions: AND and OR.
 */
namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  internal enum BooleanOperator
  {
    AND,
    OR,
  }
}
