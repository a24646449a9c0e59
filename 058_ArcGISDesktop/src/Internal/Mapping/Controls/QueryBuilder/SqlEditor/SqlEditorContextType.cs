/*
 * Kinds of context a SQL editor position can be in, starting with None at 0.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  internal enum SqlEditorContextType
  {
    None,
    Query,
    GroupQuery,
    Number,
    String,
    FunctionCall,
    Database,
    Table,
  }
}
