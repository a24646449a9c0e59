namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  ///<summary>
  ///Field Sort Direction Option - Set before the query builder panel is initialized 
  ///</summary>
  public enum FieldSortDirection
  {
    /// <summary>
    /// No sorting
    /// </summary>
    None,
    /// <summary>
    /// Sort fields in queryable fields in ascending order
    /// </summary>
    Ascending,
    /// <summary>
    /// Sort fields in queryable fields in descending order
    /// </summary>
    Descending
  }
}
