namespace ArcGIS.Desktop.Editing
{
  /// <summary>The join that a table pane field comes from: its description, the joined table and its key.</summary>
  internal sealed class TableJoinInfo
  {
    public string joinDescription;
    public string joinedTableName;
    public string primaryKeyName;
  }
}
