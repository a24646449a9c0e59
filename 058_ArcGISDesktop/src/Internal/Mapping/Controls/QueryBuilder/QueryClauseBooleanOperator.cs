/*
 * Boolean operators for joining query clauses: And is 15 and Or is 16.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  internal enum QueryClauseBooleanOperator
  {
    And = 15, // 0x0000000F
    Or = 16, // 0x00000010
  }
}
