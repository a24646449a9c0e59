/*
 * Field type categories, running from All (0) to Shape (7).
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  public enum FieldType
  {
    All,
    Custom,
    Text,
    Numeric,
    Currency,
    Date,
    Boolean,
    Shape,
  }
}
