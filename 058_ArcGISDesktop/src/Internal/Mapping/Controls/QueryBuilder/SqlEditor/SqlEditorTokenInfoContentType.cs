/*
 * Says whether SQL editor token info content is plain text (0) or HTML (1).
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  internal enum SqlEditorTokenInfoContentType
  {
    PlainText,
    Html,
  }
}
