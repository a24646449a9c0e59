namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  ///<summary>
  ///Field Display Member Path Option - Set before the query builder panel is initialized 
  ///</summary>
  public enum FieldDisplayMemberPath
  {
    /// <summary>
    /// Populates the fields in queryable fields with their names
    /// </summary>
    FieldName = 0,
    /// <summary>
    /// Populates the fields in queryable fields with their Alias
    /// </summary>
    FieldAlias = 1
  }
}
